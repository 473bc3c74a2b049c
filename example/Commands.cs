// The host's input: hands each typed command to the handler that Unity would call for that tap or drag,
// and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Program runs every command under the same lock as the frames, so Handle and State never see a
/// frame half done; each returns the text to print.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Handle also returns this for any line it cannot read. run and quit are listed here but not
    /// in Arguments, because Program deals with them before Handle is called.
    /// </summary>
    public const string Help = "commands: run S | list | close | buy N | x10 N | tap slot N | tap butterfly K | tap package | drag X1 X2 | scroll DY | collect | collect3 | state | quit\n";

    /// <summary>
    /// How many numbers each command takes; a command missing from this table, or given another
    /// count, gets Help back.
    /// </summary>
    static readonly Dictionary<string, int> Arguments = new Dictionary<string, int>
    {
        ["list"] = 0, ["close"] = 0, ["buy"] = 1, ["x10"] = 1, ["tap slot"] = 1, ["tap butterfly"] = 1, ["tap package"] = 0,
        ["drag"] = 2, ["scroll"] = 1, ["collect"] = 0, ["collect3"] = 0, ["state"] = 0,
    };

    /// <summary>
    /// A drag only needs a horizontal position, so y stays 0.
    /// </summary>
    static PointerEventData At(float x) => new PointerEventData { position = new Vector2(x, 0) };
    /// <summary>
    /// Turns line breaks into spaces so each label stays on its line of output.
    /// </summary>
    static string Shown(string text) => text.Replace("\n", " ");

    public static string Handle(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The command is the first two words when the line starts with tap and has a second word,
        // otherwise the first word: tap slot 2 gives tap slot, while tap alone stays tap and gets
        // Help.
        string command = string.Join(" ", w.Take(w.Length > 1 && w[0] == "tap" ? 2 : 1));
        // The remaining words are read as invariant-culture numbers; a word that is not a number
        // becomes NaN, so buy x is turned away on the next line.
        float[] n = w.Skip(command.Split(' ').Length).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        if (!Arguments.TryGetValue(command, out int count) || n.Length != count || n.Any(float.IsNaN)) return Help;
        // Only buy and x10 pick a row, by the same index that State prints; the index is
        // truncated, so buy 2.9 acts on row 2.
        ButterflyButton row = command == "buy" || command == "x10" ? (ButterflyButton)List.Instance.butterflies.checkButtons[(int)n[0]] : null;
        // A row can be bought from only while the list is open and the row is in view.
        if (row != null && (!List.Instance.isOpen || !row.gameObject.activeSelf)) return "row " + n[0] + " is not shown\n";
        MysteriousPackagePopup popup = MysteriousPackagePopup.Instance;
        // Covers both collect and collect3, which share this prefix.
        if (command.StartsWith("collect") && !popup.popup.activeSelf) return "the popup is not open\n";
        switch (command)
        {
            case "list": List.Instance.Show(); break;
            case "close": List.Instance.Hide(); break;
            case "buy": row.Upgrade(); break;
            case "x10":
                if (!row.buy10xButton.gameObject.activeSelf) return "the x10 button is not shown\n";
                row.Upgrade10x();
                break;
            case "tap slot": Breedhouse.Instance.slots[(int)n[0]].OnPointerClick(new PointerEventData()); break;
            case "tap butterfly": FlockController.Instance.children[(int)n[0]].OnPointerClick(new PointerEventData()); break;
            case "tap package":
                if (GamePlay.Instance.package == null) return "no package\n";
                GamePlay.Instance.package.OnPointerClick(new PointerEventData());
                break;
            case "drag":
                // Begins a drag at X1 and moves it once to X2; no end of drag is sent.
                Background.Instance.OnBeginDrag(At(n[0]));
                Background.Instance.OnDrag(At(n[1]));
                break;
            case "scroll":
                // The content is shifted by DY first, so DidScroll sees the new position.
                List.Instance.butterflies.scrollRect.content.anchoredPosition += new Vector2(0, n[0]);
                List.Instance.butterflies.DidScroll();
                break;
            case "collect": popup.Collect(); break;
            case "collect3": popup.Collectx2(); break;
            case "state": return State();
        }
        // Actions print nothing; the state command shows their effect.
        return "";
    }

    public static string State()
    {
        string text = "nectar " + TopBar.Instance.nectarLabel.text + " | level " + TopBar.Instance.levelLabel.text + " | progress " + TopBar.Instance.progress.fill.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "\n";
        foreach (BreedhouseSlot slot in Breedhouse.Instance.slots)
            text += "slot " + slot.index + ": " + (slot.butterfly == null ? "empty" : (slot.chrysalis.gameObject.activeSelf ? "chrysalis" : "caterpillar") + " level " + slot.butterfly.data.level) + "\n";
        var rows = List.Instance.butterflies.checkButtons.Cast<ButterflyButton>().ToList();
        foreach (ButterflyButton row in rows)
            text += "row " + rows.IndexOf(row) + ": " + (!row.gameObject.activeSelf ? "out of view" : Shown(row.titleLabel.text) + " | " + Shown(row.descriptionLabel.text) + " | " + Shown(row.buyButton.label.text) + (row.buy10xButton.gameObject.activeSelf ? " | " + Shown(row.buy10xButton.label.text) : "")) + "\n";
        Background background = Background.Instance;
        text += "list " + (List.Instance.isOpen ? "open" : "closed") + " | badge " + (List.Instance.butterflies.badge.activeSelf ? "shown" : "hidden") + " | flock " + FlockController.Instance.children.Count;
        text += " | camera x " + Camera.main.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture) + " | background " + (background.back.gameObject.activeSelf ? background.back.sprite.name : "colour") + "\n";
        text += "popup " + (MysteriousPackagePopup.Instance.popup.activeSelf ? "open: " + Shown(MysteriousPackagePopup.Instance.label.text) : "closed") + " | package " + (GamePlay.Instance.package == null ? "none" : "falling") + "\n";
        // The tutorial reads done when Instance is null, started at step -1 before any step is
        // taken, and otherwise the name of its current step.
        return text + "tutorial " + (Tutorial.Instance == null ? "done" : Tutorial.Instance.step < 0 ? "started" : "on " + (TutorialStep)Tutorial.Instance.step) + "\n";
    }
}
