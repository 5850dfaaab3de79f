/*
 * System mail row: it shows the sender name, and a click only writes a log line.
 */
using UnityEngine;

public class MailSystemItem : MailItemBase {

	public UILabel lbl_name;
	
	public GameObject tip;
	
	protected override void InitMailItem() {
		lbl_name.text = mailData.fromName;
	}

	protected override void OnBtnMailClick() {
		Debug.Log("mail");
	}
}
