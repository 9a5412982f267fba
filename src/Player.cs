using UnityEngine;

/// <summary>
/// The player's progress. Every value lives in PlayerPrefs under the property's name, so it
/// survives a restart. The saved sign-in time starts at 2000-01-01 00:00:00, a valid date long past,
/// so the first sign-in is due at once.
/// </summary>
public class Player
{
    /// <summary>
    /// Chosen level of the level list; it is not saved.
    /// </summary>
    public int curLevel;

    public int Coins
    {
        get { return PlayerPrefs.GetInt("Coins", 1000); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public int Tickets
    {
        get { return PlayerPrefs.GetInt("Tickets", 0); }
        set { PlayerPrefs.SetInt("Tickets", value); }
    }

    /// <summary>
    /// Best scores of the modes One, Two and Timer.
    /// </summary>
    public int Score0
    {
        get { return PlayerPrefs.GetInt("Score0", 0); }
        set { PlayerPrefs.SetInt("Score0", value); }
    }

    public int Score1
    {
        get { return PlayerPrefs.GetInt("Score1", 0); }
        set { PlayerPrefs.SetInt("Score1", value); }
    }

    public int Score2
    {
        get { return PlayerPrefs.GetInt("Score2", 0); }
        set { PlayerPrefs.SetInt("Score2", value); }
    }

    /// <summary>
    /// Highest unlocked level; level 1 is open from the start.
    /// </summary>
    public int level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public int GetStars(int index)
    {
        return PlayerPrefs.GetInt("Star" + index, 0);
    }

    public float GetBestTime(int index)
    {
        return PlayerPrefs.GetFloat("BestTime" + index, 0f);
    }

    public bool IsPlayedGame
    {
        get { return PlayerPrefs.GetInt("IsPlayedGame", 0) == 1; }
        set { PlayerPrefs.SetInt("IsPlayedGame", value ? 1 : 0); }
    }

    public bool Removeads
    {
        get { return PlayerPrefs.GetInt("Removeads", 0) == 1; }
        set { PlayerPrefs.SetInt("Removeads", value ? 1 : 0); }
    }

    public bool IsGetedGift
    {
        get { return PlayerPrefs.GetInt("IsGetedGift", 0) == 1; }
        set { PlayerPrefs.SetInt("IsGetedGift", value ? 1 : 0); }
    }

    /// <summary>
    /// Local time of the last sign-in, split into fields.
    /// </summary>
    public int Year
    {
        get { return PlayerPrefs.GetInt("Year", 2000); }
        set { PlayerPrefs.SetInt("Year", value); }
    }

    public int Month
    {
        get { return PlayerPrefs.GetInt("Month", 1); }
        set { PlayerPrefs.SetInt("Month", value); }
    }

    public int Day
    {
        get { return PlayerPrefs.GetInt("Day", 1); }
        set { PlayerPrefs.SetInt("Day", value); }
    }

    public int Hour
    {
        get { return PlayerPrefs.GetInt("Hour", 0); }
        set { PlayerPrefs.SetInt("Hour", value); }
    }

    public int Minute
    {
        get { return PlayerPrefs.GetInt("Minute", 0); }
        set { PlayerPrefs.SetInt("Minute", value); }
    }

    public int Second
    {
        get { return PlayerPrefs.GetInt("Second", 0); }
        set { PlayerPrefs.SetInt("Second", value); }
    }

    /// <summary>
    /// Number of daily rewards claimed so far.
    /// </summary>
    public int SignDay
    {
        get { return PlayerPrefs.GetInt("SignDay", 0); }
        set { PlayerPrefs.SetInt("SignDay", value); }
    }
}
