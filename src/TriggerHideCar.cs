/*
 * Trigger that returns AI-tagged cars to the pool through PoolW.HideAICar and deactivates AddTime
 * pickups that pass through it.
 */
using UnityEngine;

public class TriggerHideCar : MonoBehaviour
{

    void OnTriggerEnter(Collider col)
    {
         if(col.tag == "AI") {
             PoolW.Instance.HideAICar(col.gameObject);
         }
         if(col.tag == "AddTime") {
             col.gameObject.SetActive(false);
         }
    }
}
