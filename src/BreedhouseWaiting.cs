/*
 * Shows a countdown for the parent slot's butterfly and raises its level when the countdown ends.
 * StartWait fades in the label, button, icon and fill, then schedules a Timer. The timer's updates
 * drive the label, the progress mask and the button colour, and its completion calls TimeOut.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using TMPro;

public class BreedhouseWaiting : MonoBehaviour
{
    public BreedhouseSlot parent;
    
    public TextMeshPro timeLabel;
    public SpriteRenderer button;
    public SpriteRenderer RVIcon;
    public SpriteRenderer fill;
    public Color availableColor;
    public Color notAvailableColor;
    public Timer timer;
    public SpriteMask mask;
    private float minMaskX = -0.57f;
    
    public void StartWait()
    {
        Color start = new Color(1, 1, 1, 0);
        timeLabel.color = start;
        RVIcon.color = start;
        Color startLow = notAvailableColor;
        startLow.a = 0;
        button.color = startLow;
        fill.color = startLow;

        timeLabel.DOFade(1, 0.25f).SetDelay(0.25f);
        button.DOFade(1, 0.25f).SetDelay(0.25f);
        RVIcon.DOFade(1, 0.25f).SetDelay(0.25f);
        fill.DOFade(1, 0.25f).SetDelay(0.25f);

        button.transform.parent.DOScale(0.55f, 0.50f).SetDelay(0.25f).From().SetEase(Ease.OutBack);

        // The wait grows with the butterfly index: index 0 gives 6 s, and index 3 gives 6 × 4^1.35
        // ≈ 39 s. The int cast drops any fraction.
        double timeValue = 6 * Math.Pow(parent.butterfly.data.index + 1, 1.35f);

        // The timer name combines index and value, so different kinds or values use separate
        // timers.
        timer = new Timer("breedhouseWaiting" + parent.butterfly.data.index.ToString() + parent.butterfly.data.value.ToString(), false);
        timer.OnUpdate += OnTimerUpdate;
        timer.OnComplete += TimeOut;
        timer.ScheduleTimer(new TimeSpan(0, 0, (int)timeValue));
    }

    private void OnTimerUpdate()
    {
        TimeSpan timeLeft = timer.GetTimeLeft();
        timeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
        float percentage = timer.GetPercentage();
        // As progress goes from 0 to 1, the mask slides from -0.57 to 0 and its scale widens from
        // 0 to 0.5. At 0.5 progress it sits at -0.285 with a scale of 0.25.
        float x = minMaskX - (minMaskX * percentage);
        mask.transform.localPosition = Vector3.right * Mathf.Clamp (x, minMaskX, 0);
        mask.transform.localScale = new Vector3((0.5f * Mathf.Clamp(percentage, 0, 1)), 1, 1);

        // The button and fill colours show whether a rewarded ad for speeding up the egg can
        // currently be shown.
        if (Ads.CanShowRewarded(AdRewardSource.EggAccelerate))
        {
            button.color = availableColor;
            fill.color = availableColor;
        }
        else
        {
            button.color = notAvailableColor;
            fill.color = notAvailableColor;
        }
    }

    public void TimeOut()
    {
        timeLabel.DOFade(0, 0.25f);
        RVIcon.DOFade(0, 0.25f);
        fill.DOFade(0, 0.25f);
        button.DOFade(0, 0.25f).OnComplete(Hide);

        parent.butterfly.data.IncreaseLevel();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
