/*
 * Registers itself with GameMgr as triggerScoreCar. Each AI car leaving its trigger while the
 * speed is at least 80 and the game isn't over adds 5 score, one coin and one miss, refreshes the
 * score and plays the Audio/CC clip.
 */
using UnityEngine;

public class TriggerScore : MonoBehaviour {

    AudioSource audioSource;

    void Start()
    {
        // Needs an AudioSource on the same object.
        audioSource = GetComponent<AudioSource>();

        GameMgr.Instance.triggerScoreCar = gameObject;
        audioSource.clip = ResManager.Instance.LoadPrefab("Audio/CC") as AudioClip;
    }

    void OnTriggerExit(Collider col) {
        if (col.tag == "AI" && GameMgr.Instance.currentSpeed >= 80 && !GameMgr.Instance.over ) {
            GameMgr.Instance.score+=5;
            GameMgr.Instance.coins ++;
            GameMgr.Instance.miss ++;
            GameMgr.Instance.UpdateScore();
            audioSource.Play();
       }
    }
}
