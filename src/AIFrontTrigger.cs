/*
 * Slows the root's CarAI by 4 speed units per second while an AI- or Player-tagged collider stays
 * in this trigger.
 */
using UnityEngine;

public class AIFrontTrigger : MonoBehaviour {

    private CarAI carAI;

    private void Awake()
    {
        carAI = transform.root.GetComponent<CarAI>();
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.tag == "AI" || col.tag == "Player")
        {
            carAI.speed -= Time.deltaTime * 4;
        }
    }
}
