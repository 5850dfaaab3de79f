/*
 * A loading variant whose resource step only waits one frame; finishing uses the base unloading.
 */
using UnityEngine;
using System.Collections;

public class BattleBackLoading : BasicLoading
{
   bool needReloadUISave = false;
	public override IEnumerator LoadResource()
	{
		yield return 1;
	}
	
	public override void FinishLoading ()
	{
		base.FinishLoading ();
	}
}
