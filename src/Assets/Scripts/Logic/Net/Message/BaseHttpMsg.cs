/*
 * Base for HTTP request messages. A subclass builds and posts its request in SendMessage, parses
 * the reply stream in ReponseCallBack and releases its post in Destroy. The base send methods only
 * show the connecting UI when the flag is true.
 */
using System.IO;
using UnityEngine;
using PBMessage;

public abstract class BaseHttpMsg {
    protected BaseHttpMsg()
    {
    }
    public virtual void SendMessage(bool ShowConnectingUI, params string[] args)
    {
        if (ShowConnectingUI) Utility.ShowConnecting();
    }
    public virtual void SendMessageObjects(bool ShowConnectingUI, params object[] args)
    {
        if (ShowConnectingUI) Utility.ShowConnecting();
    }

    public abstract void ReponseCallBack(Stream result, int length);

    public abstract void Destroy();
}
