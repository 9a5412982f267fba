using UnityEngine;

/// <summary>
/// On a car prefab: the body's material, which the garage paints.
/// </summary>
public class PlayShare : MonoBehaviour
{
    public Material bodyMaterial;
}
