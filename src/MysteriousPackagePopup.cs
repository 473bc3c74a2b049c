/*
 * Shows a reward worth 15% of Main.levelValueMax, counts its label up from zero after a two-second
 * wait, then lets the player collect. Collect credits the amount once to Main.nectar and the
 * bubble bar. The rewarded-ad path credits three times the amount, 0.8 seconds after hiding. The
 * animating flag holds Collect back until the count-up ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MysteriousPackagePopup : Popup
{
    public static MysteriousPackagePopup Instance;
    public TextMeshProUGUI label;
    public Button collectButton;
    public Color availableColor, notAvailableColor;
    public bool animating;
    public double earnings;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        popup.gameObject.SetActive(false);
    }
    public override void Show()
    {
        // For example, a levelValueMax of 1000 gives earnings of 150.
        earnings = System.Math.Round(Main.levelValueMax * 0.15);
        collectButton.image.color = notAvailableColor;
        animating = true;
        label.text = "<sprite=0> 0";
        StartCoroutine(AnimateEarnings());
        base.Show();
    }
    public IEnumerator AnimateEarnings()
    {
        yield return new WaitForSeconds(2);
        float time = 1f;
        // Ten yoyo loops of 0.15 seconds make a 1.5-second pulse, which outlasts the one-second
        // count.
        label.transform.DOScale(1.2f, 0.15f).SetLoops(10, LoopType.Yoyo);
        // Twenty equal steps, one every 0.05 seconds, fill the one-second count.
        double toAdd = earnings / 20;
        double current = 0;
        var waiter = new WaitForSeconds(time / 20);
        for (int i = 0; i < 20; i++)
        {
            yield return waiter;
            current += toAdd;
            label.text = "<sprite=0> " + current.ToCurrency();
        }
        // Writes the exact total, since summed fractions can drift from it.
        label.text = "<sprite=0> " + earnings.ToCurrency();
        collectButton.image.color = availableColor;
        animating = false;
    }
    public void Collect()
    {
        // Presses during the count-up are ignored.
        if (animating) return;
        Hide();
        Main.nectar += earnings;
        BubbleBar.Instance.AddImmediately(earnings);
        SoundBase.PlayOneShot(SoundBase.Instance.collect);
    }
    public void Collectx2()
    {
        Ads.ShowRewarded(AdRewardSource.MysteriousPackage, Collectx2Success);
    }

    public void Collectx2Success()
    {
        Hide();

        DOVirtual.DelayedCall(0.8f, () => {
            Main.nectar += earnings * 3;
            BubbleBar.Instance.AddImmediately(earnings * 3);
            SoundBase.PlayOneShot(SoundBase.Instance.collect);
        });
    }
}
