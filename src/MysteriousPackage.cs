/*
 * Sets the falling package's velocity whenever UpdatePosition runs and opens its popup on the
 * first tap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Parachuted package that sways sideways while falling and is destroyed after 15 s. A tap drops the
/// parachute and opens the popup.
/// </summary>
public class MysteriousPackage : MonoBehaviour, IPointerClickHandler
{
    public Rigidbody2D rigid;
    public LineRenderer [] lines;
    public Transform boxAnchor;
    public SpriteRenderer parachute;
    public HingeJoint2D boxJoint;
    
    private Vector2 direction;
    private float frequency = 1f;
    private float magnitude = 1f;
    private float speed = 100;

    private void Start ()
    {
        direction = Random.Range (0, 2) == 0 ? Vector2.right : Vector2.left;

        Destroy (gameObject, 15);
    }

    public void RemoveParachute ()
    {
        // Once the parachute is dropped, fall speed ramps from 100 to 500 over one second.
        DOVirtual.Float (100, 500, 1, (float f) => { speed = f; });
        boxJoint.enabled = false;
        parachute.enabled = false;
        foreach (LineRenderer lr in lines) {
            lr.enabled = false;
        }
    }

    public void OnPointerClick (PointerEventData eventData)
    {
        // Because this checks the parachute, a second tap opens nothing.
        if (parachute.enabled) {
            RemoveParachute ();
            MysteriousPackagePopup.Instance.Show ();
        }
    }

    public void UpdatePosition ()
    {
        // Only the fall term is scaled by deltaTime; the sideways sine term is not. For example,
        // speed 100 at 60 fps gives about 1.67 downward.
        rigid.velocity = Vector2.down * speed * Time.deltaTime + direction * Mathf.Sin (Time.time * frequency) * magnitude;

        foreach (LineRenderer lr in lines) {
            // Each rope's end is moved to the box anchor in the rope's local space, so the ropes
            // follow the box.
            lr.SetPosition (1, lr.transform.InverseTransformPoint (boxAnchor.position));
        }
    }
}
