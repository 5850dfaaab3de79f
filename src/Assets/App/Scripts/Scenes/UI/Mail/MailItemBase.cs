/*
 * Base for mail rows. Awake wires btn_mail to the subclass's OnBtnMailClick, and SetData stores
 * the mail and then calls InitMailItem to fill the row.
 */
using UnityEngine;

public abstract class MailItemBase : MonoBehaviour
{
	public UIButton btn_mail;
	
	public PBMessage.Mail mailData;
	

	/// <summary>
	/// Subclasses that override Awake must call base.Awake, or the button stays unwired.
	/// </summary>
	protected virtual void Awake()
	{
		EventDelegate.Add(btn_mail.onClick, OnBtnMailClick);
	}

	public virtual void SetData(PBMessage.Mail _mail)
	{

		Debug.LogError("NORROTRO::Mail____" + _mail.fromName + "__" + _mail.fromAccount +"_____" +_mail.mailId);
		mailData = _mail;
		InitMailItem();
	}

	protected abstract void InitMailItem();

	protected abstract void OnBtnMailClick();
}
