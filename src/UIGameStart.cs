/*
 * At scene start it loads the game and shows g1, g2 and g3 for one second each as a countdown. It
 * then marks GameMgr as started, initializes PoolW and hides itself.
 */
using UnityEngine;
using System.Collections;

public class UIGameStart : MonoBehaviour {

	public GameObject g1, g2, g3;

	void Start () {
        // WaitForSeconds runs on scaled time, so a leftover timeScale of 0 would stall the
        // countdown.
        Time.timeScale = 1;
        GameManager.LoadGame(null);
        StartCoroutine(StartGame());
    }

    private IEnumerator StartGame() {
        g1.SetActive(true);
        g2.SetActive(false);
        g3.SetActive(false);
        yield return new WaitForSeconds(1);
        g1.SetActive(false);
        g2.SetActive(true);
        g3.SetActive(false);
        yield return new WaitForSeconds(1);
        g1.SetActive(false);
        g2.SetActive(false);
        g3.SetActive(true);
        yield return new WaitForSeconds(1);

        GameMgr.Instance.start = true;
        PoolW.Instance.Init();
        this.gameObject.SetActive(false);
    }
	
}
