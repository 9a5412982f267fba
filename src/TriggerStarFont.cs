using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Front trigger of the player's car. It remembers the traffic cars inside it, so a crash counts
/// only when the car hit is ahead.
/// </summary>
public class TriggerStarFont : MonoBehaviour
{
    private HashSet<GameObject> cars = new HashSet<GameObject>();

    private void Awake()
    {
        GetComponentInParent<LineCarControl>().tsf = this;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "AI")
        {
            cars.Add(col.gameObject);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag == "AI")
        {
            cars.Remove(col.gameObject);
        }
    }

    public bool Check(GameObject go)
    {
        return cars.Contains(go);
    }
}
