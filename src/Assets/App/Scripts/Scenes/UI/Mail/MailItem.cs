/*
 * Mail row that hooks btn_mail's click to OnBtnMailClick in Awake and holds mail data and a tip
 * object.
 */
using UnityEngine;

public class MailItem : MonoBehaviour {

	public UIButton btn_mail;
	
	public GameObject tip;
	
	private PBMessage.Mail mailData;
	
	void Awake(){
		EventDelegate.Add(btn_mail.onClick, OnBtnMailClick);
	}

	private void InitMailItem() {

	}

	private void OnBtnMailClick() {
	}
}
