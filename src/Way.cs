using UnityEngine;

/// <summary>
/// Traffic lane, in the order of RoadSetting.roadWay.
/// </summary>
public enum Way
{
    One,
    Two,
    Three,
    Foure
}
