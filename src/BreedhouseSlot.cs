/*
 * Shows one breeding slot's occupant through its stages and lets the player place an egg or tap
 * it. LoadButterfly restores saved data into the caterpillar or chrysalis view, while PlaceEgg
 * creates a new butterfly. ButterflyData.IncreaseLevel then calls LevelIncreased, which swaps
 * views at levels 1, 6 and 11. Spine Complete handlers keep each idle animation looping and are
 * detached when a stage ends. Once the chrysalis opens, the butterfly reference is cleared and the
 * slot counts as empty again.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.EventSystems;
using EZ_Pooling;
using System;
using DG.Tweening;
using System.Collections.Generic;

public class BreedhouseSlot : MonoBehaviour, IPointerClickHandler
{
    public int index;
    public SpriteRenderer placeholder;
    public Collider2D placeholderCollider;
    public Butterfly butterfly;
    public ParticleSystem upgrade;
    public SkeletonAnimation caterpillar;
    public SkeletonAnimation chrysalis;
    public Gradient chrysalisTint;
    private bool readyToPlace ;

    private void Start()
    {
        placeholder.color = new Color(1, 1, 1, 0);
    }

    public void SetCaterpillarSkin ()
    {
        // The seed is butterflyNumber plus index, so the same data always gets the same colour
        // whenever it is loaded or reaches level 1.
        System.Random r = new System.Random (butterfly.data.butterflyNumber + butterfly.data.index);
        switch (r.Next (0, 3)) {
        case 0:
            caterpillar.initialSkinName = "green";
            break;
        case 1:
            caterpillar.initialSkinName = "orange";
            break;
        case 2:
            caterpillar.initialSkinName = "yellow";
            break;
        }
    }
    
    public void LoadButterfly(ButterflyData data)
    {
        butterfly = Instantiate(GamePlay.Instance.butterfly_prefab).GetComponent<Butterfly>();
        butterfly.transform.SetParent(this.transform, false);
        butterfly.data = data;
        data.butterfly = butterfly;
        data.breedhouseSlot = this;

        // Levels 0 to 5 show the caterpillar and levels 6 to 10 the chrysalis; from level 11 no
        // stage view is activated here.
        if (data.level <= 5) {
            SetCaterpillarSkin ();
            caterpillar.gameObject.SetActive(true);
            caterpillar.state.SetAnimation(0, "idle", false);
            // Update(0) applies the new animation to the skeleton at once rather than on the next
            // frame.
            caterpillar.Update(0);
            // Each time a one-shot clip finishes, this handler picks the next idle clip, so the
            // caterpillar keeps animating.
            caterpillar.state.Complete += CaterpillarEntryComplete;
        } else if (data.level <= 10) {
            chrysalis.gameObject.SetActive (true);
            chrysalis.AnimationState.SetAnimation (0, "idle", false);
            chrysalis.Update (0);
            chrysalis.state.Complete += ChrysalisEntryComplete;
            // The tint moves along the gradient from 0 at level 6 to 0.8 at level 10; for example,
            // level 8 gives (8 - 6) / 5 = 0.4.
            chrysalis.skeleton.SetColor (chrysalisTint.Evaluate ((butterfly.data.level - 6f) / 5f));
        }
    }

    public void LevelIncreased()
    {
        if (butterfly == null) {
            return;
        } else if (butterfly.data.level == 1) {
            SetCaterpillarSkin ();
            ChangeToCaterpillar ();
        }
        else if (butterfly.data.level == 6) {
            ChangeToChrysalis ();
        }
        else if (butterfly.data.level > 6 && butterfly.data.level < 11) {
            chrysalis.skeleton.SetColor (chrysalisTint.Evaluate ((butterfly.data.level - 6f) / 5f));
        }
        else if (butterfly.data.level == 11) {
            ChangeToButterfly ();
        }

        upgrade.Play();
    }

    public void PlaceEgg()
    {
        // This runs before butterfly is assigned, and HidePlaceholder in this class only acts, and
        // clears readyToPlace, while butterfly is null.
        Breedhouse.Instance.HidePlaceHolders();

        butterfly = Instantiate(GamePlay.Instance.butterfly_prefab).GetComponent<Butterfly>();
        butterfly.transform.SetParent(this.transform, false);
        butterfly.data = GamePlay.butterflyToPlace;
        butterfly.data.slot = index;
        butterfly.data.breedhouseSlot = this;
        butterfly.data.butterfly = butterfly;
        // Slot, butterfly and data are linked first so that IncreaseLevel reaches this slot's
        // LevelIncreased; for example, a level 0 egg becomes level 1 and ChangeToCaterpillar runs.
        butterfly.data.IncreaseLevel();

        Tutorial.Activate (TutorialStep.PlaceEgg, transform.position + Vector3.down);

        Main.SaveButterflyDatas();

        LogEvents.ButterflyHatched (GamePlay.Instance.butterflyInfos[GamePlay.butterflyToPlace.index].type);
    }

    public void ChangeToCaterpillar()
    {
        caterpillar.gameObject.SetActive(true);
        caterpillar.AnimationState.SetAnimation(0, "entry", false);
        caterpillar.Update(0);
        caterpillar.state.Complete += CaterpillarEntryComplete;

        upgrade.Play();
    }

    private void CaterpillarEntryComplete(TrackEntry trackEntry)
    {
        // One completion in three plays the eating variant. Every clip is a one-shot that fires
        // Complete again, so the loop never stops on its own.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            caterpillar.state.SetAnimation(0, "idle_random_eat", false);
        }
        else
        {
            caterpillar.state.SetAnimation(0, "idle", false);
        }
    }

    public void ChangeToChrysalis ()
    {
        caterpillar.ClearState();
        // The entry handler is removed so it cannot restart the idle loop on top of the
        // transition.
        caterpillar.state.Complete -= CaterpillarEntryComplete;
        caterpillar.state.SetAnimation(0, "transition", false);
        caterpillar.Update(0);
        caterpillar.state.Complete += CaterpillarTransformationComplete;

        chrysalis.gameObject.SetActive (true);
        chrysalis.AnimationState.SetAnimation (0, "idle", false);
        chrysalis.Update (0);
        chrysalis.state.Complete += ChrysalisEntryComplete;
        chrysalis.skeleton.SetColor (chrysalisTint.Evaluate (0));

        upgrade.Play();
    }

    private void ChrysalisEntryComplete(TrackEntry trackEntry)
    {
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            chrysalis.state.SetAnimation(0, "idle_randomshake", false);
        }
        else
        {
            chrysalis.state.SetAnimation(0, "idle", false);
        }
    }

    void CaterpillarTransformationComplete (TrackEntry trackEntry)
    {
        caterpillar.state.Complete -= CaterpillarTransformationComplete;
        this.caterpillar.gameObject.SetActive(false);
    }

    public void ChangeToButterfly ()
    {
        List.Instance.Hide ();

        // FlyOff sets the data's slot to -1 and breedhouseSlot to null, so later IncreaseLevel
        // calls no longer reach this slot.
        butterfly.FlyOff(true);

        chrysalis.ClearState ();
        chrysalis.state.Complete -= ChrysalisEntryComplete;
        chrysalis.state.SetAnimation(0, "open", false);
        chrysalis.Update(0);
        chrysalis.state.Complete += ButterflyComplete;

        upgrade.Play();
    }

    private void ButterflyComplete(TrackEntry trackEntry)
    {
        chrysalis.state.Complete -= ButterflyComplete;
        chrysalis.gameObject.SetActive(false);
        // Clearing the reference marks the slot as empty, which ShowPlaceholder, HidePlaceholder
        // and LevelIncreased all check.
        butterfly = null;
    }

    public void ShowPlaceholder()
    {
        if (butterfly == null)
        {
            readyToPlace = true;
            placeholder.transform.localScale = Vector3.zero;
            // Each slot's pop-in is delayed by a further 0.02 s per index, so slot 5 starts at 0.2
            // s and the placeholders appear in sequence.
            placeholder.transform.DOScale(1, 0.25f).SetEase(Ease.OutBack, 2.5f).SetDelay(0.1f + index * 0.02f);
            placeholder.DOFade(1, 0.25f).SetDelay(0.1f + index * 0.02f);
        }   
    }

    public void HidePlaceholder()
    {
        if (butterfly == null)
        {
            readyToPlace = false;
            placeholder.transform.DOScale(0.5f, 0.4f).SetEase(Ease.InBack);
            placeholder.DOFade(0, 0.4f);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Placement mode takes priority. Otherwise, tapping an occupied slot at level 1 or above
        // credits nectar through ShowPlus and plays a reaction that depends on the stage.
        if (readyToPlace)
        {
            PlaceEgg ();
        }
        else if (this.butterfly != null && butterfly.data.level > 0)
        {
            butterfly.ShowPlus(true);

            Vibrations.DoHaptic(VibrationsHaptic.Light);

            // These tap clips are one-shots, and the Complete handlers that are still subscribed
            // return the view to its idle loop afterwards.
            if (butterfly.data.level < 6) {
                caterpillar.state.SetAnimation (0, "tap", false);
            } else if (butterfly.data.level < 11) {
                chrysalis.state.SetAnimation (0, "entry", false);
            }

            Tutorial.Activate (TutorialStep.ClickOnButterfly, default (Vector3));
        }
    }
    
    public void Jump()
    {
    }
}
