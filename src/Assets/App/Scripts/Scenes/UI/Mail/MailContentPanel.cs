/*
 * Popup for a single mail. The title text depends on the mail type. Confirming adds each attached
 * item to the bag, then empties the attachment list so a second confirm adds nothing, and then
 * closes the popup.
 */
using UnityEngine;

public class MailContentPanel : UIPanelBase {

	public const string UIName = "UIMailContentPanel";
	private static MailContentPanel _instance;

	public UIButton btn_close;
	public UIButton btn_confirm;

	public UILabel lbl_title;
	public UILabel lbl_content;

	private PBMessage.Mail mailData;

	public static MailContentPanel GetSingleton(){

		return _instance;
	}
	
	public static bool IsInitialized(){
		
		return _instance != null;
	}
	
	public override string GetUIName()
	{
		
		return UIName;
	}
	
	void Awake(){
		
		// This Awake hides the base one, so the base setup runs only through this explicit call.
		base.Awake ();
		_instance = this;
		
		EventDelegate.Add(btn_close.onClick, Close);
		EventDelegate.Add(btn_confirm.onClick, OnBtnConfirmClick);
	}

	public void InitMialContent()
    {
		// Type 0 picks GUI_text_265; any other type picks GUI_text_266.
		lbl_title.text = Utility.GetString(mailData.type == 0?TEXT_DEFINES.ID.GUI_text_265:TEXT_DEFINES.ID.GUI_text_266);

    }

	void OnBtnConfirmClick(){
		
		if (mailData.item != null && mailData.item.Count > 0){
			
			for(int i = 0; i < mailData.item.Count; i++){
				
				ProxyManager.bagDataProxy.AddItem(mailData.item[i].id, mailData.item[i].count);
			}
			mailData.item.Clear();
			
		}
		Close();

	}

}
