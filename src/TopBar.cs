using TMPro;
using UnityEngine;

/// <summary>
/// Shows the nectar, the level and the level's progress. A full bar raises the level, carries the surplus
/// over and doubles the value the next level needs.
/// </summary>
public class TopBar : MonoBehaviour
{
    public static TopBar Instance;
    public TextMeshProUGUI nectarLabel;
    public TextMeshProUGUI levelLabel;
    public ProgressBar progress;

    private void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        UpdateProgress();
    }

    public void UpdateProgress()
    {
        while (Main.levelValue >= Main.levelValueMax)
        {
            Main.levelValue -= Main.levelValueMax;
            Main.level++;
            Main.levelValueMax *= 2;
        }
        nectarLabel.text = Main.nectar.ToCurrency();
        levelLabel.text = Main.level.ToString();
        progress.SetAmount((float)(Main.levelValue / Main.levelValueMax));
    }
}
