/*
 * Sets its label to a localized loading description on Awake.
 */
using UnityEngine;

public class UILoading : MonoBehaviour 
{
	public UILabel Text;

	void Awake()
	{
		Text.text = Utility.GetString(TEXT_DEFINES.ID.describe_16);
	}
}
