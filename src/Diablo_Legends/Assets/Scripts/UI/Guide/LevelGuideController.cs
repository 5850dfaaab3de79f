/*
 * A component with an empty Awake and no state or behaviour.
 */
using UnityEngine;

public class LevelGuideController : MonoBehaviour
{
	
	
	void Awake ()
	{
	}
	
}
