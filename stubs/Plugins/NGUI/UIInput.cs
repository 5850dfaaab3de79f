// Stands in for NGUI's UIInput: typed text is its value, shown on its label, which shows the default text (the label's own first text) while the value is empty; onChange/onSubmit run with current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText;

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            if (mValue == (value ?? "")) return;
            mValue = value ?? "";
            UpdateLabel();
            Run(onChange);
        }
    }

    public void Submit()
    {
        Run(onSubmit);
    }

    // Like NGUI, the default text is the label's text when the input is first used.
    void Init()
    {
        if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
    }

    void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    void Run(List<EventDelegate> list)
    {
        UIInput last = current;
        current = this;
        EventDelegate.Execute(list);
        current = last;
    }
}
