/*
 * Holds one shared static array of two rich-text icon name strings.
 */
using UnityEngine;

public class ConstDefine
{
	public ConstDefine ()
	{
	}

	public static string[] dynamicRichText = {"icon_gold", "icon_hard_currency" };
}
