using UnityEngine;
using System.Collections;
using IceEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/// <summary>
/// Routes game notifications to sound, game state and the in-game dialogs.
/// </summary>
public class GameMediator : Mediator
{
    public new const string NAME = "GameMediator";

    AudioManager audioManager;

    CountDownShow countDown;
    PauseDlg pause;
    OverDlg over;
    Loading loading;
    OptionDlg optionDlg;
    WatchAdDlg watchAdDlg;

    public GameMediator()
        : base(NAME)
    {
    }

    public override void OnRegister()
    {
        LocalDB.Init();

        // The dialogs must exist under this scene path before registration or the lookups fail.
        Transform gameUI = GameObject.Find("/UIRoot/Camera/Anchor")
            .transform.Find("GameDlg");
        loading = gameUI.Find("Loading").GetComponent<Loading>();

        countDown = gameUI.Find("CountDown").GetComponent<CountDownShow>();

        over = gameUI.Find("DlgOver").GetComponent<OverDlg>();

        pause = gameUI.Find("DlgPause").GetComponent<PauseDlg>();

        optionDlg = gameUI.Find("OptionDlg").GetComponent<OptionDlg>();

        watchAdDlg = gameUI.Find("WatchAdDlg").GetComponent<WatchAdDlg>();
        
        // Loading, countdown, over and pause dialogs start hidden; option and watch-ad dialogs are
        // left as they are.
        loading.RemoveSelf();
        countDown.RemoveSelf();
        over.RemoveSelf();
        pause.RemoveSelf();

        audioManager = AudioManager.Instance;
    }

    #region mediator member

    /// <summary>
    /// Called by the framework, what Notifications
    /// are we interested in.
    /// </summary>
    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();
        temp.Add("setSoundPitch");
        temp.Add("playSound");
        temp.Add("stopSound");
        temp.Add("playSoundLoop");
        temp.Add("playBgMusic");
        temp.Add("startGame");
        temp.Add("restartGame");
        temp.Add("countdown");
        temp.Add("pauseGame");
        temp.Add("showWatchAd");
        temp.Add("watchAdContinue");
        temp.Add("gameOver");
        temp.Add("resumeGame");
        temp.Add("soundOff");
        temp.Add("showMain");
        temp.Add("showOption");
        temp.Add("changeMusicVolume");
        temp.Add("changeSoundVolume");
        return temp;
    }

    /// <summary>
    /// Sound requests are skipped when no audio manager exists; bodies must convert to a sound
    /// name.
    /// </summary>
    public override void HandleNotification(INotification notification)
    {
        object noteBody = notification.Body;
        switch (notification.Name)
        {
            case "setSoundPitch":
                break;

            case "playSound":
                if (audioManager != null)
                    audioManager.PlaySound(noteBody.ToString());
                break;

            case "stopSound":
                if (audioManager != null)
                    audioManager.StopSound(noteBody.ToString());
                break;
            case "playSoundLoop":
                if (audioManager != null)
                {
                    string path = noteBody.ToString();
                    audioManager.PlaySound(path, true);
                }
                break;

            case "playBgMusic":
                if (audioManager != null)
                    audioManager.PlayMusic("GameBG1");
                break;

            case "startGame":
                Game.Instance.StartGame();
                break;
            case "restartGame":
                Game.Instance.RestartGame();
                break;
            case "pauseGame":
                // IsShow reports true while a dialog is hidden, so the pause dialog is shown only
                // when neither it nor the game-over dialog is up.
                if (over.IsShow() && pause.IsShow())
                    pause.Show();
                break;
            case "showWatchAd":
                // The body is passed as a GameObject, or null when it is anything else; Game sends
                // none.
                watchAdDlg.Show (noteBody as GameObject);
                break;
            case "watchAdContinue":
                Game.Instance.WatchAdContinue();
                break;
            case "gameOver":
                pause.Hide();
                over.Show();
                break;
            case "resumeGame":
                Game.Instance.ResumeGame();
                break;
            case "countdown":
                countDown.Show();
                break;
            case "changeSoundVolume":
                Game.Instance.ChangeSoundVolume();
                break;
            case "showMain":
                // Leaving for the menu clears the race before loading, saves progress, then
                // unregisters so later notifications no longer reach this mediator.
                Game.Instance.Dispose();
                over.RemoveSelf();
                pause.RemoveSelf();

                GameObject cameraMenu = GameObject.Find("MainCamera");
                if (cameraMenu != null)
                    cameraMenu.SetActive(false);
                loading.Load("Menu");
                LocalDB.save();
                Facade.Instance.RemoveMediator(NAME);
                break;
            case "showOption":
                optionDlg.Show();
                break;
        }
    }

    #endregion
}
