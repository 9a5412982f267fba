/*
 * Keeps one instance of the addTime prefab. Whenever more than 5 seconds have built up and that
 * instance is inactive, it shows the instance again at a random lane x taken from
 * RoadSetting.roadWay, using this object's y and z.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class SpawnTime : MonoBehaviour {

    float timer = 0;
    float restartime = 5;

    [SerializeField]
    GameObject addTime;

    [HideInInspector]
    public GameObject go;

    float[] roadWay;
    Vector3 pos;

    void Awake() {
        if (MapManager.Instance != null && MapManager.Instance.currentMap.type == Map.Type.Timer) {
            this.enabled = true;
        }
    }

    void Start() {
         go = Instantiate(addTime);
         go.SetActive(false);
         // Reads RoadSetting.Instance in Start, so RoadSetting's Awake must already have run.
         roadWay = RoadSetting.Instance.roadWay;
    }

    void Update() {
        timer += Time.deltaTime;
        // The timer keeps counting while the pickup is visible, so it can reappear on the very
        // next frame after being hidden.
        if (timer > restartime && ! go.activeSelf) {
            // The integer Range excludes 4, so lanes 0 to 3 are used and roadWay needs at least
            // four entries.
            pos.x = roadWay[UnityEngine.Random.Range(0, 4)];
            pos.y = this.transform.position.y;
            pos.z = this.transform.position.z;
            go.SetActive(true);
            go.transform.position = pos;
            timer = 0;
        }
    }

}
