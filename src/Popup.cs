/*
 * Shows or hides a popup by activating or deactivating its window.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    public GameObject popup;

    public virtual void Show()
    {
        popup.SetActive(true);
    }

    public virtual void Hide()
    {
        popup.SetActive(false);
    }
}
