/*
 * Game-over panel. Show plays an ad and slides the panel down from y 1400 to its first-recorded
 * position over 0.3 s. It then shows the base popup and activates a HighScore view that fills the
 * score labels and credits gold. The buttons return to the menu, restart, open options, submit a
 * name to the local ranking or show an ad. Hide slides the panel back up while hiding the base at
 * once.
 */
using UnityEngine;
using IceEngine.Utils;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// 游戏结束菜单
/// </summary>
public class OverDlg : BasePopupUI
{

    /// <summary>
    /// Static, so the position from the first Show is reused by every later Show and by every
    /// instance.
    /// </summary>
    private static Vector3 panelInitialPos;

    private HighScore high;
    public Transform panel;
    public Transform highScore;
    public Transform submitText;
    public Transform submit;

    private float panelWidth;

    static bool isInitPanelPos = false;
    

    public override void Show()
    {
        RiseSdk.Instance.ShowAd("passlevel");

        background.SetActive(true);
        panel.gameObject.SetActive(true);

		if(!isInitPanelPos)
		{
			isInitPanelPos = true;
        	panelInitialPos = panel.position;
		}

        submitText.gameObject.SetActive(true);
        submit.gameObject.SetActive(true);

        if (panelWidth <= 0)
        {
            panelWidth = panel.GetComponent<BoxCollider>().bounds.size.x;
        }
        if (high == null)
        {
            high = new HighScore(highScore);
        }

        // The panel is moved above the screen before tweening, so each Show replays the drop-in.
        panel.position = new Vector3(0,1400f,0);

        Go.to(panel, 0.3f, new GoTweenConfig()
                .position(panelInitialPos,false)
                .setEaseType(GoEaseType.BackOut).onComplete(
                    c=>
                    {
                        base.Show();
                        high.active = true;
                    }
                    )
            );
    }

    public override void Hide()
    {
        Go.to(panel, 0.3f, new GoTweenConfig().position(
                    new Vector3(0,1400f,0),false)
            );
        // Runs immediately, without waiting for the 0.3 s slide-up to finish.
        base.Hide();
    }

    public bool IsShow()
    {
        return !(gameObject && gameObject.activeSelf);
    }

    public void BtnOnClick(GameObject obj)
    {
        IFacade facadeInstance = Facade.Instance;
        switch (obj.name)
        {
            case "Menu":
                Hide();
                RiseSdk.Instance.CloseBanner();
                facadeInstance.SendNotification(Notifications.SHOW_MAIN);
                break;
            case "Restart":
                // Restart and Option deactivate the object directly instead of calling Hide, so
                // the panel keeps its position.
                gameObject.SetActive(false);
                facadeInstance.SendNotification(Notifications.RESTART_GAME);
                break;
            case "Option":
                gameObject.SetActive(false);
                facadeInstance.SendNotification(Notifications.SHOW_OPTION);
                break;
            case "Submit":
                Commit();
                break;
            case "Box":
                RiseSdk.Instance.ShowAd("custom");
                break;
        }
    }

    void Commit()
    {
        // The input controls are hidden so the score is submitted once per showing; Show activates
        // them again.
        submitText.gameObject.SetActive(false);
        submit.gameObject.SetActive(false);
        string str = submitText.GetComponent<UIInput>().value;
        // The placeholder text, an empty string or null all fall back to Global's default player
        // name.
        LocalDB.addScore(str == "Enter Name" || str == string.Empty || str == null
            ? Global.Instance.defaultPlayerName : str, GameUI.Instance.GameUIScore);
        submitText.GetComponent<UIInput>().value = "Enter Name";
    }
}


/// <summary>
/// Wraps the score block of the game-over panel; setting active to true refreshes its labels and
/// credits the gold reward.
/// </summary>
class HighScore
{
    public Transform trans;

    public HighScore(Transform trans)
    {
        this.trans = trans;
    }

    public virtual bool active
    {
        set
        {
            trans.gameObject.SetActive(value);
            if (value)
            {
                
                GameUI gameUI = GameUI.Instance;
                trans.Find ("HighScore").GetComponent<UILabel>().text = gameUI.HighScore.ToString();
                trans.Find ("Score").GetComponent<UILabel>().text = GameUI.Instance.GameUIScore.ToString();

                // The reward is a tenth of the score, truncated: a score of 1234 gives 123 gold.
                // It is added and saved each time active is set to true.
                int gold = (int)(GameUI.Instance.GameUIScore * 0.1);
                LocalDB.gold += gold;
                LocalDB.save();
                trans.Find ("Gold").GetComponent<UILabel>().text = gold.ToString();
                
                Transform record = trans.Find("Record");
                // A new record is the race's score above the best stored score.
                if (GameUI.Instance.GameUIScore > gameUI.HighScore)
                {
                    record.gameObject.SetActive(true);
                }
                else
                {
                    record.gameObject.SetActive(false);
                }
            }
        }
    }
}
