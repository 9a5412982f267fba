using UnityEngine;

/// <summary>
/// A race map; Id picks the scene "Play" + Id, type is the mode chosen for it.
/// </summary>
public class Map
{
    public enum Type
    {
        One,
        Two,
        Timer,
        No
    }

    public int Id;
    public bool Locked = true;
    public int Price;
    public Type type;

    public Map(int id)
    {
        Id = id;
        Price = GameData.mapPrice * id;
    }
}
