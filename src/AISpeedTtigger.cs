/*
 * Raises the parent's CarAI speed by 4 per second while an AI-tagged collider stays in this
 * trigger.
 */
using UnityEngine;

public class AISpeedTtigger : MonoBehaviour {

    private CarAI carAI;

    private void Awake()
    {
        carAI = transform.parent.GetComponent<CarAI>();
    }

    private void OnTriggerStay(Collider col)
    {
        if (col.tag == "AI")
        {
            carAI.speed += Time.deltaTime * 4;
        }
    }
}
