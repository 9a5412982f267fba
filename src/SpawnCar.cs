/*
 * Spawn point for AI cars, ticked through Spawn by SpawnParent. Its timer fires after a random 2
 * to 3 seconds at first and 2 to 5 seconds afterwards. When it fires, it pulls a car from PoolW
 * only if no AI car is inside its trigger and the active count is below GameMgr.aiNum.
 */
using UnityEngine;

public class SpawnCar : MonoBehaviour {

    float timer = 0;
    float restime;
    public Way way;

    bool can = true;

    void Awake() {
        restime = UnityEngine.Random.Range(2f, 3f);
	}

    public void Spawn() {
        timer += Time.deltaTime;
        // The timer resets even when the car cap blocks a spawn, so the next attempt waits a full
        // new interval.
        if (timer > restime && can) {
            if (PoolW.Instance.caraiActive.Count < GameMgr.Instance.aiNum) {
                CarAI car = PoolW.Instance.GetAICar();
                car.transform.position = this.transform.position;
                car.transform.rotation = this.transform.rotation;
                car.way = way;
                car.BeforeGetObject();
            }
            timer = 0;
            restime = UnityEngine.Random.Range(2f, 5f);
        }
        
    }

    /// <summary>
    /// AI cars currently overlapping this spawn point; spawning stays blocked until the list
    /// empties.
    /// </summary>
    System.Collections.Generic.List<GameObject> aiList = new System.Collections.Generic.List<GameObject>();

    void OnTriggerEnter(Collider col) {
         if(col.tag == "AI") {
            can = false;
            aiList.Add(col.gameObject);
         }
    }

    void OnTriggerExit(Collider col) {
         if (col.tag == "AI") {
             aiList.Remove(col.gameObject);
             if (aiList.Count == 0) {
                 can = true;
                 timer = 0;
                 // After the last blocking car leaves, the next attempt uses a shorter 1 to 2
                 // second delay.
                 restime = UnityEngine.Random.Range(1f, 2f);
             }
        }
    }

}
