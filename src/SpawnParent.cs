/*
 * Collects the SpawnCar components under this object once in Awake, then ticks all of them with
 * one SpawnCar call.
 */
using UnityEngine;

public class SpawnParent : MonoBehaviour
{

    [HideInInspector]
    public GameObject play;

    private SpawnCar[] spawnCars;
    // Use this for initialization
    void Awake()
    {
        spawnCars = transform.GetComponentsInChildren<SpawnCar>();
    }

    public void SpawnCar() {
        for(int i = 0; i < spawnCars.Length; i++) {
            spawnCars[i].Spawn();
        }
    }

}
