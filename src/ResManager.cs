using UnityEngine;

/// <summary>
/// Loads assets from Resources by path.
/// </summary>
public class ResManager
{
    public static ResManager Instance;

    public ResManager()
    {
        Instance = this;
    }

    public Object LoadPrefab(string path)
    {
        return Resources.Load(path);
    }
}
