/*
 * Run hides Target. Update then adds RealTime.deltaTime each frame and reactivates Target once
 * Duration seconds have passed, then stops.
 */
using UnityEngine;

public class ArrowItem : MonoBehaviour
{
	public GameObject Target;
	public bool Start = false;
	private float TimeDelta = 0;
	public float Duration = 0f;
	void Awake ()
	{
	}
	
	public void Run (float duration)
	{
		Start = true;
		TimeDelta = 0;
		Duration = duration;
		Target.SetActive (false);
	}
	
	void Update ()
	{
		if (Start) {
			TimeDelta += RealTime.deltaTime;
			if (TimeDelta >= Duration) {
				TimeDelta = 0;
				Start = false;
				Target.SetActive (true);
			}
		}
	}	
}
