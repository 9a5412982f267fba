/*
 * Tests colliders entering this trigger for the AI tag.
 */
using UnityEngine;

public class ScoreTirgger : MonoBehaviour {
	
	void OnTriggerEnter(Collider col) {
        if(col.tag == "AI") {

        }
    }
}
