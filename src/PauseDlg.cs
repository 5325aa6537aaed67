/*
 * Pause menu whose buttons, matched by name, hide the dialog and send a Facade notification to the
 * rest of the game.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// 游戏暂停菜单
/// </summary>
public class PauseDlg : BasePopupUI
{
    public bool IsShow()
    {
        // Returns true when the dialog is NOT active, as OverDlg.IsShow does.
        return !(gameObject && gameObject.activeSelf);
    }

    public void BtnOnClick(GameObject obj)
    {
        IFacade facadeInstance = Facade.Instance;
        switch (obj.name)
        {
            case "Resume":
                // Game.ResumeGame does not unpause, so the dialog does.
                Global.m_gamePause = false;
                Hide();
                facadeInstance.SendNotification(Notifications.RESUME_GAME);
                break;
            case "Restart":
                Hide();
                facadeInstance.SendNotification(Notifications.RESTART_GAME);
                break;
            case "Menu":
                Hide();
                // The banner is closed only on the way back to the main menu.
                RiseSdk.Instance.CloseBanner();
                facadeInstance.SendNotification(Notifications.SHOW_MAIN);
                break;
            case "Option":
                // Deactivates only this object instead of calling Hide, so the background keeps
                // its state while the option dialog shows.
                gameObject.SetActive(false);
                facadeInstance.SendNotification(Notifications.SHOW_OPTION);
                break;
        }
    }
}
