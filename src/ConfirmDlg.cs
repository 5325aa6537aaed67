/*
 * Base for yes/no dialogs: clicks go by button name to OnConfirm or OnCancel, and cancel hides the
 * dialog by default.
 */
using UnityEngine;

/// <summary>
/// 确认框: "ok" confirms, "cancel" closes.
/// </summary>
public abstract class ConfirmDlg : BasePopupUI
{
    public virtual void Show(GameObject parent = null)
    {
        // parent is not used; this only shows the dialog and its background.
        base.Show();
    }

    protected abstract void OnConfirm();

    protected virtual void OnCancel()
    {
        Hide();
    }

    public void BtnOnClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "ok":
                OnConfirm();
                break;
            case "cancel":
                OnCancel();
                break;
        }
    }
}
