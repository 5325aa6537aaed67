using UnityEngine;

/// <summary>
/// 退出游戏确认框
/// </summary>
public class ExitDlg : ConfirmDlg
{
    protected override void OnConfirm()
    {
        // Writes progress and settings to PlayerPrefs before the app quits.
        LocalDB.save();
        Application.Quit();
    }
}
