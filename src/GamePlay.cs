/*
 * Awake publishes the instance. Start rebuilds the saved butterflies, putting each one that has a
 * slot into that slot and each one without a slot above level 10 into the scene, flying off. Every
 * frame, Update moves the background, ticks the live timers and counts game time toward the next
 * package, which it drops from the top of the camera view and then moves each frame while one
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rebuilds the saved nursery on Start, then drives the per-frame work: the camera drag, the live timers
/// and the falling package.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;
    public static ButterflyData butterflyToPlace;
    public static double boosterProduction = 1;

    public GameObject butterfly_prefab;
    public GameObject package_prefab;
    public ButterflyInfo[] butterflyInfos;
    public float packageInterval;
    public MysteriousPackage package;
    public List<Timer> timers = new List<Timer>();
    private float packageTime;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        foreach (ButterflyData data in Main.butterflies.list)
        {
            if (data.slot >= 0)
            {
                Breedhouse.Instance.slots[data.slot].LoadButterfly(data);
            }
            else if (data.level > 10)
            {
                Butterfly butterfly = Instantiate(butterfly_prefab).GetComponent<Butterfly>();
                butterfly.data = data;
                data.butterfly = butterfly;
                butterfly.FlyOff(false);
            }
        }
    }

    private void Update()
    {
        Background.Instance.OnUpdate();

        // Ticks a copy, since a finished timer removes itself from the list during Tick and a
        // repeating one adds itself back.
        foreach (Timer timer in timers.ToArray())
        {
            timer.Tick();
        }

        packageTime += Time.deltaTime;
        if (packageTime >= packageInterval)
        {
            packageTime = 0;
            package = Instantiate(package_prefab).GetComponent<MysteriousPackage>();
            Camera camera = Camera.main;
            package.transform.position = new Vector3(camera.transform.position.x, camera.transform.position.y + camera.orthographicSize, 0);
        }
        if (package != null)
        {
            package.UpdatePosition();
        }
    }
}
