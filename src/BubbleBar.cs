using UnityEngine;

public class BubbleBar : MonoBehaviour
{
    public static BubbleBar Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Counts a collected amount toward the level at once, as income does.
    /// </summary>
    public void AddImmediately(double amount)
    {
        Main.levelValue += amount;
        TopBar.Instance.UpdateProgress();
    }
}
