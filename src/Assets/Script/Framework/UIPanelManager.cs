/*
 * Keeps a single registry of UI panels instantiated from Resources "UI/" prefabs, keyed by name
 * plus an optional instance key, and a stack of main, popup and dialog panels that sets their
 * depth and focus. OpenUI creates a panel on demand, opens it, and either hands a dialog to the
 * current main panel or pushes the panel onto the stack, one depth step above the top panel.
 * CloseUI and RemoveUI both go through PopUI, which closes or destroys the panel, pops closed
 * entries off the top and refocuses the new top. DisableMoveableCount tracks open panels flagged
 * DisableMoveable, with each panel's DisableFlag keeping it from being counted twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPanelManager : MonoBehaviour 
{
	/// <summary>
	/// Depth gap between stacked panels: a top panel at root depth 200 puts the next one at 300.
	/// </summary>
	public const int PANEL_DEPTH_STEP = 100;
	
	private Transform mTrans;

	/// <summary>
	/// Set by Awake and cleared in OnDestroy; a second manager's Awake replaces it.
	/// </summary>
	private static UIPanelManager mInstance = null;

	public static bool IsInitialized()
	{
		return mInstance != null;
	}
	
	public static UIPanelManager Instance
	{
		get
		{
			return mInstance;
		}
	}

	public Transform UIRootTrans
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}

	/// <summary>
	/// Keyed by the registered name, which is the prefab name plus the instance key when one is
	/// given.
	/// </summary>
	private Dictionary<string, UIPanelBase> mUIList;

	/// <summary>
	/// The top entry is the focused panel; closed panels below the top can stay in the stack until
	/// they reach the top.
	/// </summary>
	private Stack<UIPanelBase> mUIStack;

	private string mPreMainUIName;

	private UIPanelBase mCurMainUI;

	public UIRoot Root;

	public int DisableMoveableCount = 0; 
	
	void Awake() 
    {
		mInstance = this;
		mTrans = transform;
		mUIList = new Dictionary<string,UIPanelBase>();
		mUIStack = new Stack<UIPanelBase>();
		Root = GameObject.FindObjectOfType<UIRoot>();
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		mInstance = null;
	}


	/// <summary>
	/// Returns true at once if the name is already registered. The prefab is always loaded by
	/// uiname, so every instance key shares one prefab. A prefab without a UIPanelBase is destroyed
	/// and reports failure. Model panels are left at the scene root, all others go under this
	/// transform.
	/// </summary>
	private bool CreateUI(string uiname, string key)
	{
		string newname = key != null ? uiname + key : uiname;
		if (mUIList.ContainsKey(newname))
		{
			return true;
		}
		UnityEngine.Object resource = (Resources.Load("UI/" + uiname));
		if (resource == null)
		{
			Debug.LogError("UI UI/" + uiname + " load failed.");
			return false;
		}
		GameObject go = Instantiate(resource) as GameObject;
		if (!go)
		{
			Debug.LogError("UI UI/" + uiname + " instantiate failed.");
			return false;
		}
		
		go.name = newname;
		
		UIPanelBase ui = go.GetComponent<UIPanelBase>();
		if (!ui)
		{
			Destroy(go);
			return false;
		}
        if (ui.mUIType == UIType.UI_MODEL)
        {
            go.transform.parent = null;
        }
        else
        {
            go.transform.parent = mTrans;
        }

		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		mUIList.Add(newname,ui);
		return true;
	}

	/// <summary>
	/// Uses uiname as the key, so it only reaches panels registered without an instance key.
	/// Opening counts a DisableMoveable panel once until it is closed again.
	/// </summary>
	private bool DisplayUI(string uiname, bool openNow)
	{
		if (CreateUI(uiname, null))
		{
			if (openNow)
			{
				if(mUIList[uiname].DisableMoveable && !mUIList[uiname].DisableFlag)
				{
					DisableMoveableCount++;
					mUIList[uiname].DisableFlag = true;
				}
				mUIList[uiname].Open();
			}
			else 
			{
				mUIList[uiname].Close();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null or empty key gives the plain name, the same name CreateUI registered.
	/// </summary>
	public GameObject CreateMultiInstanceUI(string uiname, string key)
	{
		if (CreateUI(uiname, key))
		{
			if (! string.IsNullOrEmpty(key))
				uiname += key;
			return GetUI(uiname).gameObject;
		}
		return null;
	}

	public bool OpenMultiUI(string uiname, string key)
	{
		if (CreateUI(uiname, key))
		{
			if (! string.IsNullOrEmpty(key))
				uiname += key;
			return OpenUI(uiname);
		}
		return false;
	}

	/// <summary>
	/// Creates the panel and hides it without opening it or touching the stack.
	/// </summary>
	public void PreloadUI(string uiname)
	{
		if (CreateUI(uiname,null))
		{
			GetUI(uiname).gameObject.SetActive(false);
		}
	}

	public bool OpenUI(string uiname)
	{
		if (!CheckFunctionLock(uiname))
		{
			return false;
		}

		UIPanelBase ui = GetUI(uiname);
		// A main panel that is already open is only reported as opened; its stack position and
		// focus stay as they are.
		if (ui != null && ui.mUIType == UIType.UI_MAIN && !ui.IsUIClosed())
		{
			return true;
		}
		if (!DisplayUI(uiname, true))
		{
			return false;
		}

		ui = GetUI(uiname);
        // A dialog goes into the current main panel's sub UI list instead of the stack; without a
        // main panel it is pushed like a popup. Types outside these three are opened and refreshed
        // but never stacked.
        if (ui.mUIType == UIType.UI_DIALOG && mCurMainUI != null)
        {
            mCurMainUI.PushSubUI(ui);
        }
		else if ((ui.mUIType == UIType.UI_MAIN
			|| ui.mUIType == UIType.UI_POPUP
			|| ui.mUIType == UIType.UI_DIALOG))
		{
            
            if (ui.mUIType == UIType.UI_MAIN)
			{
                if (mCurMainUI != null)
				{
					mPreMainUIName = mCurMainUI.GetUIName();
				}
				mCurMainUI = ui;

                if (ui.TestUIShowMode(UIShowMode.UIShowMode_CloseOther))
				{
                    // Closing the others drains the whole stack, removing panels marked
                    // mRemoveWhenClose and only closing the rest.
                    while(mUIStack.Count>0)
                    {
                        UIPanelBase panel = PopStack();
                        if(panel != null)
                        {
                            if (panel.mRemoveWhenClose)
                            {
                                RemoveUI(panel.GetUIName());
                            }
                            else
                            {
                                CloseUI(panel.GetUIName());
                            }
                        }
                    }
				}

                //主界面强制更改在最底层的深度
                if (mUIStack.Count == 0)
                {
                    ui.UpdatePanelDepthToOriginal(); 
                }

                PushUI(ui);
			}
			else
			{
                PushUI(ui);
			}
            
		}
	    ui.RefreshUI();
		
		return true;
	}

	/// <summary>
	/// If the top panel is keep-top and the new one is not, the new panel takes the old panel's
	/// depth, the old one moves a step higher and is pushed back on top (300 gives new 300, old
	/// 400), so the old panel keeps focus.
	/// </summary>
	private void PushUI(UIPanelBase ui)
	{
		bool have_keep_top = false;
		if (mUIStack.Count > 0)
		{
			UIPanelBase old = mUIStack.Peek();

			UIPanel rootpanel = old.RootPanel;

			if (ui != null && ui.mUpdateLayer)
			{
				UIUtility.UpdateLayer(ui.gameObject, old.gameObject.layer, true);
			}

			if (old.mKeepTop && !ui.mKeepTop)
			{
				ui.UpdatePanelDepth(rootpanel.depth);
				old.UpdatePanelDepth(rootpanel.depth + PANEL_DEPTH_STEP);

				PopStack();
				
				PushStack(ui);
				PushStack(old);

				ui.FocusStateChange(false, ui);

				have_keep_top = true;
			}
			else
			{
                if (rootpanel != null)
                {
                    ui.UpdatePanelDepth(rootpanel.depth + PANEL_DEPTH_STEP);
                }
                	
				old.FocusStateChange(false, ui);
			}
		}
		if (!have_keep_top)
		{
			PushStack(ui);
		}
        mUIStack.Peek().FocusStateChange(true, ui);
	}

	/// <summary>
	/// Returns false for an unknown name. Only entries at the top are popped: closing B in the
	/// stack A, B, C with C still open leaves B in place until C closes, and then both are popped.
	/// </summary>
	protected bool PopUI(string uiname, bool bRemove)
	{
		UIPanelBase old = GetUI(uiname);

		if (old == null)
		{
			return false;
		}

		UIType old_type = old.mUIType;

		old.FocusStateChange(false, old);

		if (bRemove)
		{
			_RemoveUI(uiname);
		}
		else
		{
			_CloseUI(uiname);
		}

        if (old_type == UIType.UI_MAIN || old_type == UIType.UI_DIALOG || old_type == UIType.UI_POPUP)
		{
            if (old_type == UIType.UI_MAIN && old == mCurMainUI)
			{
				mPreMainUIName = mCurMainUI.GetUIName();
				mCurMainUI = null;
			}
			while (mUIStack.Count > 0)
			{
				UIPanelBase item = mUIStack.Peek();

				if (item == null || item.IsUIClosed() || item.GetUIName().Equals(uiname))
				{
					PopStack();
				}
				else
				{
					break;
				}
			}

			if (mUIStack.Count > 0)
			{
				mUIStack.Peek().FocusStateChange(true, old);
			}
		}

		return true;
	}
	
	public bool CloseUI(string uiname)
	{
		return PopUI(uiname, false);
	}

	/// <summary>
	/// Destroys rather than hides the instance; a null key gives the plain name.
	/// </summary>
	public bool CloseMultiInstanceUI(string uiname, string key)
	{
		return RemoveUI(uiname + key);
	}

	protected bool _CloseUI(string uiname)
	{
		if (mUIList.ContainsKey(uiname))
		{
			if (mUIList[uiname].DisableMoveable && mUIList[uiname].DisableFlag)
			{
				// Decrements only if opening incremented, keeping the count balanced across
				// repeated closes.
				DisableMoveableCount--;
				mUIList[uiname].DisableFlag = false;
            }
			mUIList[uiname].Close();
			return true;
		}
		return false;
	}

	public bool RemoveUI(string uiname)
	{
		return PopUI(uiname, true);
	}

	/// <summary>
	/// The stack is emptied first so focus and the current main panel are updated, then every
	/// remaining panel is destroyed. The keys are copied because _RemoveUI changes the dictionary,
	/// which would make a foreach over it throw.
	/// </summary>
	public void RemoveAllUI()
	{
		while (mUIStack.Count > 0)
		{
			UIPanelBase item = mUIStack.Peek();
			PopUI(item.GetUIName(), true);
		}

		List<string> names = new List<string>();
		foreach (string name in mUIList.Keys)
		{
            names.Add(name);
		}

        for (int i = 0; i < names.Count; ++i)
		{
            _RemoveUI(names[i]);
		}
	}

	protected bool _RemoveUI(string uiname)
	{
		if (mUIList.ContainsKey(uiname))
		{
			if (mUIList[uiname].DisableMoveable && mUIList[uiname].DisableFlag)
			{
				DisableMoveableCount--;
				mUIList[uiname].DisableFlag = false;
			}
			mUIList[uiname].Destroy();
			mUIList.Remove(uiname);
			return true;
		}
		return false;
	}

	protected UIPanelBase GetUI(string uiname)
	{
		if (mUIList.ContainsKey(uiname))
		{
			return mUIList[uiname];
		}
		return null;
	}

	public bool IsUIOpened(string uiname)
	{
		return !IsUIClosed(uiname);
	}

	/// <summary>
	/// Unregistered names count as closed.
	/// </summary>
	public bool IsUIClosed(string uiname)
	{
		if (mUIList.ContainsKey(uiname))
		{
			return mUIList[uiname].IsUIClosed();
		}
		return true;
	}

	public string GetPreMainUIName()
	{
		return mPreMainUIName;
	}

	public string GetCurMainUIName()
	{
		return mCurMainUI != null ? mCurMainUI.GetUIName() : null;
	}

	public string GetCurTopUIName()
	{
		if (mUIStack.Count > 0)
		{
			// Asks the top panel for its own top UI, which can be a dialog held in its sub UI
			// list.
			return mUIStack.Peek().GetTopUI().GetUIName();
		}
		return null;
	}

	private bool CheckFunctionLock(string uiname)
	{
        return true;
	}

	private void PushStack(UIPanelBase item)
	{
		mUIStack.Push(item);
	}

	private UIPanelBase PopStack()
	{
		return mUIStack.Pop();
	}

    public void ShowLoadingScreen(bool show,bool isAdditive)
    {
        ShowLoadingScreen(show, isAdditive, null);
    }

    AnimManager.ANIM_CALLBACK mLoadingCallBack;
    bool mLoadingAdditive;
    /// <summary>
    /// Showing saves the callback and plays the black-screen animation, whose end runs the callback
    /// through LoadingEnd. Hiding destroys the object tagged "Loading".
    /// </summary>
    public void ShowLoadingScreen(bool show, bool isAdditive, AnimManager.ANIM_CALLBACK _callback)
    {
        if (show)
        {
            mLoadingCallBack = _callback;
            mLoadingAdditive = isAdditive;
            AnimManager.GetSingleton().PlayAnimtion("loading_blackscreen", "anim_loading_blackshadow", LoadingEnd);
        }
        else
        {
            GameObject go;
            go = GameObject.FindGameObjectWithTag("Loading");
            Destroy(go);
        }
    }

    void LoadingEnd()
    {
        if (mLoadingCallBack != null)
        {
            mLoadingCallBack();
        }
    }
}
