/*
 * A help page entry that sets its label from a text id and runs its UICenterOnChild only on
 * demand. Awake disables the centering, ReCenter enables it, and the onCenter callback disables it
 * again.
 */
using UnityEngine;

public class HelpItem : MonoBehaviour
{
    public UILabel LabelText;
    public UICenterOnChild CenterChild;

    void Awake()
    {
        if (CenterChild != null)
        {
            CenterChild.onCenter += CenterCallBack;
            CenterChild.enabled = false;
        }
    }

    public void ReCenter()
    {
        CenterChild.enabled = true;
    }

    public void CenterCallBack(GameObject obj)
    {
        CenterChild.enabled = false;
    }

    public void SetText(TEXT_DEFINES.ID index)
    {
        LabelText.text = Utility.GetString(index);
    }

	// Use this for initialization
	void Start () {
	
	}
}
