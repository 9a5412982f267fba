/*
 * When the player enters this trigger, RoadSetting recycles the next road segment.
 */
using UnityEngine;

public class TriggerNextRoad : MonoBehaviour {

    void OnTriggerEnter(Collider col) {
        if (col.tag == "Player") {
           RoadSetting.Instance.SetNextRoad();
        }
    }

}
