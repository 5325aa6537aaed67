using UnityEngine;

/// <summary>
/// Base of the dialogs: a screen with an optional background that follows it.
/// </summary>
public class BasePopupUI : BaseUI
{
    public GameObject background;

    /// <summary>
    /// Whether the parent of the dialog is active.
    /// </summary>
    protected bool parentEnabled
    {
        get
        {
            return transform.parent.gameObject.activeSelf;
        }
        set
        {
            transform.parent.gameObject.SetActive(value);
        }
    }

    public override void Show()
    {
        base.Show();
        if (background != null)
        {
            background.SetActive(true);
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (background != null)
        {
            background.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the dialog at once, without what a dialog's own Hide does on top.
    /// </summary>
    public void RemoveSelf()
    {
        selfEnabled = false;
        if (background != null)
        {
            background.SetActive(false);
        }
    }
}
