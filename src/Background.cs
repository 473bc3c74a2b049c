/*
 * Shows a day or night backdrop, runs endless DOTween pulses on light and plant sprites, and pans
 * the main camera sideways by drag. The drag callbacks only record world points. The camera moves
 * when OnUpdate is called, easing toward a target clamped to the box collider and shifting the
 * backdrop, dust and lights for parallax.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Background : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public float speedDelta;
    public float maxSpeed;

    public static Background Instance;
    public Sprite back_day;
    public Sprite back_night;
    public BoxCollider2D box;
    public SpriteRenderer back;
    public ParticleSystem dust;
    public SpriteRenderer[] lights, plants;

    Vector3 v, originTransformPos, originPos, prePos;
    Camera mainCamera;
    float screenWidth;

    private void Awake()
    {
        Instance = this;
        mainCamera = Camera.main;
        // Half the visible width, as orthographicSize is half the view height.
        screenWidth = mainCamera.orthographicSize * mainCamera.aspect;
    }

    private void Start()
    {
        if (Main.isNightMode)
            ShowNight();
        else
            ShowDay();

        foreach (SpriteRenderer s in lights)
        {
            // Random durations and delays keep the sprites pulsing out of step.
            s.DOFade(0.75f, Random.Range(1f, 2f)).SetLoops(-1, LoopType.Yoyo).SetDelay(Random.Range(0f, 1f));
            s.transform.DOScale(1.2f, Random.Range(2f, 4f)).SetLoops(-1, LoopType.Yoyo).SetDelay(Random.Range(0f, 1f));
        }

        foreach (SpriteRenderer s in plants)
        {
            s.transform.DOScale(1.01f, Random.Range(2f, 4f)).SetLoops(-1, LoopType.Yoyo).SetDelay(Random.Range(0f, 1f));
            s.transform.DOBlendableRotateBy(new Vector3(0, 0, 2.5f), Random.Range(5f, 10f)).SetLoops(-1, LoopType.Yoyo).SetDelay(Random.Range(0f, 1f));
        }
    }

    public void ShowDay()
    {
        back.sprite = back_day;
    }
    public void ShowNight()
    {
        back.sprite = back_night;
    }
    public void ShowWithColor(Color toShow)
    {
        back.gameObject.SetActive(false);
        Camera.main.backgroundColor = toShow;
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        originTransformPos = mainCamera.transform.position;
        originPos = mainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x * 2, 0, 50));
        v = Vector3.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        prePos = mainCamera.ScreenToWorldPoint(new Vector3(eventData.position.x * 2, 0, 50));
    }

    public void OnUpdate()
    {
        MoveTowardTarget();
    }

    void MoveTowardTarget()
    {
        Vector3 oldPos = mainCamera.transform.position;
        // The camera moves against the pointer: with the camera at 0, a drag from world x 3 to 1
        // gives target 2. Before any drag, the target is 0.
        Vector3 toMove = new Vector3(originTransformPos.x - prePos.x + originPos.x, 0, -50);

        // Keeps the view inside the box: a width of 20 and a half view of 5 give a range of -5 to
        // 5.
        float xb = box.size.x / 2 - screenWidth;
        if (toMove.x < -xb) toMove = new Vector3(-xb, 0, -50);
        if (toMove.x > xb) toMove = new Vector3(xb, 0, -50);

        // With speedDelta 0.2 at 0.02 s, the camera covers 0.2 of the gap each frame.
        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, toMove, speedDelta * Time.smoothDeltaTime * 50);

        // The backdrop follows half the camera step, the dust a quarter, and the lights a quarter
        // in the opposite direction.
        back.transform.position += (mainCamera.transform.position - oldPos) * 0.5f;
        dust.transform.position += (mainCamera.transform.position - oldPos) * 0.25f;
        foreach (SpriteRenderer s in lights)
            s.transform.position += (mainCamera.transform.position - oldPos) * -0.25f;
    }
}
