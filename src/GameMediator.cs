/*
 * Connects notifications sent through Facade to Game, the audio manager and the in-game dialogs.
 * OnRegister looks up the dialogs and the audio manager once. After that, only the names returned
 * by ListNotificationInterests reach HandleNotification, which calls into Game, plays or stops
 * sounds, or shows and hides dialogs. SHOW_MAIN finishes the game and unregisters the mediator.
 */
using UnityEngine;
using System.Collections;
using IceEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameMediator : Mediator
{
    /// <summary>
    /// new hides the base class's NAME; this value is the key under which the mediator is
    /// registered and removed.
    /// </summary>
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
        // LocalDB is initialised here, before SHOW_MAIN can save it.
        LocalDB.Init();

        // GameObject.Find with a leading slash matches only an active root object; Transform.Find
        // also finds inactive children, so hidden dialogs are still located.
        Transform gameUI = GameObject.Find("/UIRoot/Camera/Anchor")
            .transform.Find("GameDlg");
        loading = gameUI.Find("Loading").GetComponent<Loading>();

        countDown = gameUI.Find("CountDown").GetComponent<CountDownShow>();

        over = gameUI.Find("DlgOver").GetComponent<OverDlg>();

        pause = gameUI.Find("DlgPause").GetComponent<PauseDlg>();

        optionDlg = gameUI.Find("OptionDlg").GetComponent<OptionDlg>();

        watchAdDlg = gameUI.Find("WatchAdDlg").GetComponent<WatchAdDlg>();
        
        loading.RemoveSelf();
        countDown.RemoveSelf();
        over.RemoveSelf();
        pause.RemoveSelf();

        // audioManager may be null, so each sound case checks it before use.
        audioManager = AudioManager.Instance;
    }

    #region mediator member

    /// <summary>
    /// Called by the framework, what Notifications
    /// are we interested in.
    /// </summary>
    public override System.Collections.Generic.IList<string> ListNotificationInterests()
    {
        // Names left out here never reach HandleNotification. CHANGE_MUSICVOLUME is listed but has
        // no case, and SET_SOUND_PITCH has an empty one, so both do nothing.
        System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();
        temp.Add(Notifications.SET_SOUND_PITCH);
        temp.Add(Notifications.PLAY_SOUND);
        temp.Add(Notifications.STOP_SOUND);
        temp.Add(Notifications.PLAY_SOUND_LOOP);
        temp.Add(Notifications.PLAY_BGMUSIC);
        temp.Add(Notifications.START_GAME);
        temp.Add(Notifications.RESTART_GAME);
        temp.Add(Notifications.SHOW_COUNTDOWN);
        temp.Add(Notifications.PAUSE_GAME);
        temp.Add(Notifications.SHOW_WATCH_AD);
        temp.Add(Notifications.WATCH_AD_CONTINUE);
        temp.Add(Notifications.GAME_OVER);
        temp.Add(Notifications.RESUME_GAME);
        temp.Add(Notifications.SOUND_OFF);
        temp.Add(Notifications.SHOW_MAIN);
        temp.Add(Notifications.SHOW_OPTION);
        temp.Add(Notifications.CHANGE_MUSICVOLUME);
        temp.Add(Notifications.CHANGE_SOUNDVOLUME);
        return temp;
    }

    public override void HandleNotification(INotification notification)
    {
        // The sound cases call ToString on the body, so those notifications need a non-null body.
        object noteBody = notification.Body;
        switch (notification.Name)
        {
            case Notifications.SET_SOUND_PITCH:
                break;

            case Notifications.PLAY_SOUND:
                if (audioManager != null)
                    audioManager.PlaySound(noteBody.ToString());
                break;

            case Notifications.STOP_SOUND:
                if (audioManager != null)
                    audioManager.StopSound(noteBody.ToString());
                break;
            case Notifications.PLAY_SOUND_LOOP:
                if (audioManager != null)
                {
                    string path = noteBody.ToString();
                    audioManager.PlaySound(path, true);
                }
                break;

            case Notifications.PLAY_BGMUSIC:
                if (audioManager != null)
                    audioManager.PlayMusic(Global.AU_GAMEBG);
                break;

            case Notifications.START_GAME:
                Game.Instance.StartGame();
                break;
            case Notifications.RESTART_GAME:
                Game.Instance.RestartGame();
                break;
            case Notifications.PAUSE_GAME:
                // IsShow reports true while a dialog is hidden, so the pause dialog is shown only
                // when neither it nor the game-over dialog is up.
                if (over.IsShow() && pause.IsShow())
                    pause.Show();
                break;
            case Notifications.SHOW_WATCH_AD:
                // as yields null when the body is not a GameObject, and that null is passed on.
                watchAdDlg.Show (noteBody as GameObject);
                break;
            case Notifications.WATCH_AD_CONTINUE:
                Game.Instance.WatchAdContinue();
                break;
            case Notifications.GAME_OVER:
                pause.Hide();
                over.Show();
                break;
            case Notifications.RESUME_GAME:
                Game.Instance.ResumeGame();
                break;
            case Notifications.SHOW_COUNTDOWN:
                countDown.Show();
                break;
            case Notifications.CHANGE_SOUNDVOLUME:
                Game.Instance.ChangeSoundVolume();
                break;
            case Notifications.SHOW_MAIN:
                // Order matters: the scene and dialogs are torn down before the menu scene loads,
                // and the mediator unregisters itself last, after saving, so it receives nothing
                // further.
                Game.Instance.Dispose();
                over.RemoveSelf();
                pause.RemoveSelf();

                // MainCamera is switched off only if an active object with that name is found.
                GameObject cameraMenu = GameObject.Find("MainCamera");
                if (cameraMenu != null)
                    cameraMenu.SetActive(false);
                loading.Load("Menu");
                LocalDB.save();
                Facade.Instance.RemoveMediator(NAME);
                break;
            case Notifications.SHOW_OPTION:
                optionDlg.Show();
                break;
        }
    }

    #endregion
}
