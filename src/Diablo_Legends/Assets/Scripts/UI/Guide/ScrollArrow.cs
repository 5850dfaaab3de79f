/*
 * Shows a one-time scroll hint tracked by the PlayerPrefs entry Key. On the first enable it stores
 * "1", waits 0.5 seconds, shows the line and arrow, then deactivates itself after Duration seconds
 * counted in Update. Later enables find the stored value and hide the object at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollArrow : MonoBehaviour
{
	public bool Start = false;
	public float Duration = 6f;
	private float TimeDelta = 0;
	public bool Open = true;
	public string Key;
	public GameObject ObjLine;
	public GameObject ObjArrow;
	void Awake ()
	{
	}
   void OnEnable()
    {
        string value = PlayerPrefs.GetString(Key, "0");
        if (int.Parse(value) == 0)
        {
            // The flag is written before the hint plays, so leaving early still counts as having
            // shown it.
            PlayerPrefs.SetString(Key, "1");
            ObjLine.SetActive(false);
            ObjArrow.SetActive(false);
            Open = false;
            StartCoroutine(Run());
        }
        else
        {
            gameObject.SetActive(false);
            Open = false;
        }
    }
	
	public IEnumerator Run ()
	{
		yield return new WaitForSeconds (0.5f);
        TimeDelta = 0;
        Start = true;
		ObjLine.SetActive (true);
		ObjArrow.SetActive (true);
	}
	
	void Update ()
	{
		if (Start) {
			// RealTime is used here, while Run's 0.5 second delay uses scaled WaitForSeconds.
			TimeDelta += RealTime.deltaTime;
			if (TimeDelta >= Duration) {
				TimeDelta = 0;
				Start = false;
				gameObject.SetActive (false);
                Open = false;
				
			}
		}
	}	
}
