/*
 * Keeps the first object with this component across scene loads and destroys later duplicates.
 */
using UnityEngine;


public class LoadLevelUnDestroyLc : MonoBehaviour
{

	public static GameObject Instance;

	void Awake ()
	{
		if (Instance == null) {
			Instance = gameObject;
			DontDestroyOnLoad (transform.gameObject);
		} else {
			Destroy (transform.gameObject);
		}
	}
}
