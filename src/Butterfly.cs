/*
 * Drives a butterfly's visuals and its nectar income. Start sets its depth, wing materials and a
 * random sorting order, and starts a one-second nectar loop for levels above 0. LevelIncreased
 * starts that loop when the level first reaches 1. Taps, auto taps and the loop all go through
 * ShowPlus, which credits nectar. FlyOff moves a grown butterfly out of its breeding slot into the
 * flock.
 */
using System.Collections;
using UnityEngine;
using EZ_Pooling;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

public class Butterfly : MonoBehaviour, IPointerClickHandler
{
    public GameObject plus_prefab;
    public ButterflyData data;
    public ParticleSystem tap;
    public Collider tapCollider;
    public GameObject mesh;
    public MeshRenderer wingLeftBack;
    public MeshRenderer wingRightBack;
    public MeshRenderer wingLeftFront;
    public MeshRenderer wingRightFront;
    public FlockChild child;
    public FlockWaypointTrigger flockWaypointTrigger;
    public bool isAutoTap;
    private float timePlus;
    private Camera mainCamera;
    private bool generatingNectar = false;

    private void Start()
    {
        mainCamera = Camera.main;

        Vector3 position = transform.position;
        position.z = -12;
        transform.position = position;

        if (data.level > 0)
        {
            StartCoroutine(AddNectar());
        }

        ButterflyInfo info = GamePlay.Instance.butterflyInfos[data.index];
        wingLeftBack.material = info.wingBack;
        wingRightBack.material = info.wingBack;
        wingLeftFront.material = info.wingFront;
        wingRightFront.material = info.wingFront;

        // Random.Range with ints excludes the upper bound, so sorting orders run from 1 to 99.
        GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = UnityEngine.Random.Range(1, 100);
    }

    public void LevelIncreased()
    {
        if (data.level == 1)
        {
            StartCoroutine(AddNectar());
        }
    }

    public void FlyOff (bool animated)
    {
        data.slot = -1;
        data.breedhouseSlot = null;

        tapCollider.enabled = true;
        mesh.SetActive (true);
        transform.Translate (Vector3.up * 0.25f);

        transform.localScale = Vector3.zero;
        // After a 1.25 s delay the butterfly grows from zero over 1 s. When animated, it also
        // returns to local Y 0 and only then joins the flock; otherwise it joins at once.
        transform.DOScale (Vector3.one, 1f).SetDelay (1.25f);

        if (animated) {
            transform.DOLocalMoveY (0, 1f).SetDelay (1.25f).OnComplete (() => {
                child.enabled = true;
                flockWaypointTrigger.enabled = true;
                FlockController.Instance.AddChild (this);
            });
        } else {
            child.enabled = true;
            flockWaypointTrigger.enabled = true;
            FlockController.Instance.AddChild (this);
        }
    }

    public void AutoTap()
    {
        isAutoTap = true;

        ShowPlus(true);
        SoundBase.PlayOneShotTimeLock(SoundBase.Instance.tapPlant, 0.1f);
    }

    public IEnumerator AddNectar()
    {
        // The flag prevents a second loop if both Start and LevelIncreased trigger it.
        if (generatingNectar)
        {
            yield break;
        }
        generatingNectar = true;

        // Splitting one second into a random before-wait and after-wait keeps a one-second period
        // but gives each butterfly its own phase.
        float time = Random.Range(0f, 1f);

        WaitForSeconds waitBefore = new WaitForSeconds(1 - time);
        WaitForSeconds waitAfter = new WaitForSeconds(time);
        while (true)
        {

            yield return waitBefore;
            ShowPlus(false);
            yield return waitAfter;
        }
    }

    public void ShowPlus (bool tapped)
    {
        // Each call credits value × boosterProduction × boosters[4].value to both nectar and level
        // progress; for example, 4 × 2 × 1.5 = 12.
        Main.nectar += data.value * GamePlay.boosterProduction * Main.boosters [4].value;
        Main.levelValue += data.value * GamePlay.boosterProduction * Main.boosters [4].value;
        
        TopBar.Instance.UpdateProgress();

        // Popups are throttled to one per 0.1 s, but nectar is credited on every call.
        if (Time.time - timePlus > 0.1f)
        {
            timePlus = Time.time;
            Plus p = EZ_PoolManager.Spawn(plus_prefab.transform, transform.position, Quaternion.identity).GetComponent<Plus>();
            p.transform.Translate(new Vector3(0,(data.level > 20) ? 0.5f : 0.25f , - 0.5f));
            p.Show(data.value * GamePlay.boosterProduction * Main.boosters [4].value);

            if (tapped)
            {
                tap.Play();
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ShowPlus(true);
        SoundBase.PlayOneShotTimeLock(SoundBase.Instance.tapPlant, 0.1f);
        Vibrations.DoHaptic(VibrationsHaptic.Light);
    }

    public void AnimateWings()
    {

    }

    public void AnimateIdle()
    {

    }
}
