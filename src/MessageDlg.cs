using UnityEngine;

/// <summary>
/// 单个按钮的信息框
/// </summary>
public class MessageDlg : ConfirmDlg
{
	/// <summary>
	/// A single button, so confirming only closes the dialog.
	/// </summary>
	protected override void OnConfirm() {
		Hide();
	}
}
