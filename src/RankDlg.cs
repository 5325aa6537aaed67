/*
 * Fills its label from LocalDB.rankList on each Show and goes back to the main menu on backBtn.
 */
using System.Text;
using UnityEngine;
using IceEngine.Patterns;

/// <summary>
/// 排行榜: the ranking, best first, one line an entry.
/// </summary>
public class RankDlg : BaseUI
{
    public UILabel rankLabel;

    public override void Show()
    {
        base.Show();
        StringBuilder text = new StringBuilder();
        for (int i = 0; i < LocalDB.rankList.Count; i++)
        {
            text.AppendLine((i + 1) + ". " + LocalDB.rankList[i].name + " " + LocalDB.rankList[i].score);
        }
        // TrimEnd drops the last line break; an empty ranking leaves an empty label. Example line:
        // 1. Player 500.
        rankLabel.text = text.ToString().TrimEnd();
    }

    public void BtnOnClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "backBtn":
                Hide();
                Facade.Instance.SendNotification(Notifications.SHOW_MAIN);
                break;
        }
    }
}
