/*
 * Mirrors the main camera through the y = 0 plane and re-renders the attached reflection probe
 * there every frame.
 */
using UnityEngine;

public class RealtimeReflection : MonoBehaviour
{

	ReflectionProbe probe;
	
	void Awake()
	{
		// Requires a ReflectionProbe on the same GameObject.
		probe = GetComponent<ReflectionProbe>();
	}
	void Update()
	{
		// Example: a camera at (3, 5, -2) puts the probe at (3, -5, -2).
		probe.transform.position = new Vector3(Camera.main.transform.position.x, -1 * Camera.main.transform.position.y, Camera.main.transform.position.z);
		probe.RenderProbe();
	}
}
