using System;
using UnityEngine;

/// <summary>
/// One countdown under a name, on the clock. Its end time is kept in PlayerPrefs, so a countdown outlives a
/// restart; GamePlay ticks the live timers every frame.
/// </summary>
public class Timer
{
    public event Action OnUpdate;
    public event Action OnComplete;
    private string name;
    private bool repeat;
    private TimeSpan span;
    private DateTime end;

    public Timer(string name, bool repeat)
    {
        this.name = name;
        this.repeat = repeat;
    }

    /// <summary>
    /// Starts the countdown, or goes on with the one saved under the same name.
    /// </summary>
    public void ScheduleTimer(TimeSpan span)
    {
        this.span = span;
        string saved = PlayerPrefs.GetString(name);
        end = saved == "" ? DateTime.UtcNow + span : new DateTime(long.Parse(saved), DateTimeKind.Utc);
        PlayerPrefs.SetString(name, end.Ticks.ToString());
        GamePlay.Instance.timers.Add(this);
    }

    /// <summary>
    /// Whole seconds left, rounded up, so a six-second countdown first reads 6.
    /// </summary>
    public TimeSpan GetTimeLeft()
    {
        double seconds = Math.Ceiling((end - DateTime.UtcNow).TotalSeconds);
        return TimeSpan.FromSeconds(Math.Max(seconds, 0));
    }

    public float GetPercentage()
    {
        return (float)Math.Min(Math.Max(1 - (end - DateTime.UtcNow).TotalSeconds / span.TotalSeconds, 0), 1);
    }

    public void Tick()
    {
        OnUpdate?.Invoke();
        if (DateTime.UtcNow < end)
        {
            return;
        }
        GamePlay.Instance.timers.Remove(this);
        OnComplete?.Invoke();
        PlayerPrefs.DeleteKey(name);
        if (repeat)
        {
            ScheduleTimer(span);
        }
    }
}
