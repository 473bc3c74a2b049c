/*
 * Holds the slots array under a static Instance set in Awake, and shows or hides every slot's
 * placeholder in one call.
 */
using UnityEngine;

public class Breedhouse : MonoBehaviour
{
    public static Breedhouse Instance;
    public BreedhouseSlot[] slots;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowPlaceHolders()
    {
        foreach (BreedhouseSlot slot in slots)
        {
            slot.ShowPlaceholder();
        }
    }

    public void HidePlaceHolders()
    {
        foreach (BreedhouseSlot slot in slots)
        {
            slot.HidePlaceholder();
        }
    }
}
