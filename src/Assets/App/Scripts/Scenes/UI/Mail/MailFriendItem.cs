/*
 * Friend mail row. With bType 1 it shows a green button that sends power to the sender's account;
 * with bType 2 the button collects power. Any click then deletes the mail through MailManager,
 * destroys this row and repositions the list.
 */
using UnityEngine;

public class MailFriendItem : MailItemBase {

	public UISprite spr_btn;

	public UILabel lbl_btnMail;

	public UILabel lbl_name;


	protected override void InitMailItem() {

		Debug.LogError("NORROTRO:: ____FromName___" + mailData.fromName + "____BType___" + mailData.bType );
		lbl_name.text = mailData.fromName;
		// Any bType other than 1 uses the power_refuse text and the options sprite.
		lbl_btnMail.text = Utility.GetString(mailData.bType == 1? TEXT_DEFINES.ID.IDC_mail_req_refuse : TEXT_DEFINES.ID.IDC_mail_power_refuse);
		Debug.LogError("NORROTRO:: ___lbl_btnMail.text___" + lbl_btnMail.text);
		spr_btn.spriteName = mailData.bType == 1?"btn_pop_s_green":"btn_options_pop";

	}

	protected override void OnBtnMailClick() {
		if(mailData.bType == 1){

			Debug.LogError("NORROTRO:: _____MailFriend_____SendPower!!!");
			SingletonMonoBehaviour<FriendManager>.Instance.SendPower(mailData.fromAccount.account);
		}

		if (mailData.bType == 2){
			Debug.LogError("NORROTRO:: _____MailFriend_____GetPower!!!");

			SingletonMonoBehaviour<FriendManager>.Instance.GetPower();
		}

		SingletonMonoBehaviour<MailManager>.Instance.DeleteMail(mailData.mailId);

		Destroy(this.gameObject);
		SingletonMonoBehaviour<MailManager>.Instance.Reposition();
    }
}
