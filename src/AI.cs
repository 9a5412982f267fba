using UnityEngine;

/// <summary>
/// Base of the computer-driven cars.
/// </summary>
public class AI : MonoBehaviour
{
}
