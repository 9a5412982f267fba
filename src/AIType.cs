using UnityEngine;

/// <summary>
/// Vertical keeps its lane; Chanage drifts to a random lane now and then.
/// </summary>
public enum AIType
{
    Vertical,
    Chanage
}
