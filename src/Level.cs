using UnityEngine;

/// <summary>
/// One entry of LevelManager's level list.
/// </summary>
public class Level
{
    public int Index;
    public string Name;
    public bool Lock;
    public int Star;
    public float BestTime;
}
