/*
 * Drives the in-race HUD. Awake stores the instance and registers GameMediator, and Start reads
 * the chosen motorcycle index and the volumes from LocalDB. After that, callers push values
 * through the GameUI* properties, whose setters clamp or format them into their labels. The Show*
 * methods tween effect panels in through ShowBtnsTween and deactivate them directly, and
 * UpdateGameControlUI points the motorcycle's four input slots at the gravity-sensor controls.
 * PauseOnClick raises the shared Global.m_gamePause flag and hides the pause button until
 * ResetGameUI shows it again.
 */
using System.Collections.Generic;
using IceEngine.Core;
using IceEngine.Utils;
using IceEngine.Patterns;
using UnityEngine;
using IceEngine.Interfaces;

public class GameUI : BaseUI
{
    private bool isPressLeft;
    private bool isPressRight;

    /// <summary>
    /// Set in Awake; the Instance getter falls back to a scene search only if it is read before
    /// this object's Awake has run.
    /// </summary>
    private static GameUI _instance;
    
    /// <summary>
    /// Index into Global.Instance.motos that the GameUISpeed setter uses to find the top speed;
    /// refreshed from LocalDB in Start and on every ResetGameUI that is not a resume.
    /// </summary>
    private int selectCar;

    //UI translate
    public Transform titleTransform;
    public Transform brokenGlassEffect;
    public UILabel timeNumLabel;
    public UILabel speedNumLabel;
    public UILabel distanceNumLabel;
    public Transform highSpeedTransform;
    public UILabel highSpeedNumLable;
    public Transform overtakeTransform;
    public Transform comboTransform;
    public UILabel comboNumLabel;
    public UILabel scoreNumLabel;
    public Transform leftAddScoreTransform;
    public Transform rightAddScoreTransform;

    public Transform controlButton;
    public Transform controlGravitySensor;
    public Transform pause;

    /// <summary>
    /// Backing values for the HUD labels; change them only through the matching properties, or the
    /// label text falls out of step.
    /// </summary>
    private int timeNum;
    private float speedNum;
    private float distanceNum;
    private float highSpeedNum;
    private int comboNum;
    private int scoreNum;

    void Awake()
    {
        _instance = this;
        Facade.Instance.RegisterMediator(new GameMediator());
    }

    void Start()
    {
        selectCar = LocalDB.selectCar;
        AudioManager.Instance.SetMusicVolume(LocalDB.musicVolume);
        AudioManager.Instance.SetSoundVolume(LocalDB.soundVolume);
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
    }

    /// <summary>
    /// isHide true hides and false shows. With isShowTween the title and gravity-sensor panels
    /// slide vertically over 0.1 s through ShowBtnsTween; otherwise they are switched at once.
    /// controlButton is left untouched.
    /// </summary>
    void ShowGameUI(bool isHide = false,bool isShowTween = true)
    {
        if (isShowTween)
        {
            ShowBtnsTween(TweenDirection.VerticalUp, titleTransform, 0.1f, isHide);
            ShowBtnsTween(TweenDirection.VerticalDown, controlGravitySensor, 0.1f, isHide);
        }
        else
        {
            titleTransform.gameObject.SetActive(!isHide);
            controlGravitySensor.gameObject.SetActive(!isHide);
        }
    }

    //设置进入游戏后的手机控制器,显示为重力控制器
    public void UpdateGameControlUI()
    {
        // The button controls are hidden and the gravity-sensor panel shown, then the four input
        // slots are taken from children found by exact name, so those child names and their
        // components must stay as written here.
        controlGravitySensor.gameObject.SetActive(true);
        controlButton.gameObject.SetActive(false);

        Game.Instance.myMotoControl.inputControlLeft 
            = controlGravitySensor.Find("LeftGravitySensor").GetComponent<GameGravitySensorControl>();
        Game.Instance.myMotoControl.inputControlRight 
            = controlGravitySensor.Find("RightGravitySensor").GetComponent<GameGravitySensorControl>();
        Game.Instance.myMotoControl.inputControlSpeedUp 
            = controlGravitySensor.Find("SpeedUpGravitySensor").GetComponent<GameButtonControl>();
        Game.Instance.myMotoControl.inputControlSpeedDown 
            = controlGravitySensor.Find("SpeedDownGravitySensor").GetComponent<GameButtonControl>();
    }
    public void ResetGameUI(bool isResume = false)
    {
        ShowGameUI();
        // On a resume the counters keep their values; otherwise each is zeroed through its
        // property so the labels refresh. GameUITime's setter skips equal values, so a time
        // already at 0 keeps whatever text its label had.
        if (!isResume)
        {
            GameUITime = 0;
            GameUISpeed = 0;
            GameUIDistance = 0;
            GameUIHighSpeed = 0;
            GameUIComboNum = 0;
            GameUIScore = 0;
            selectCar = LocalDB.selectCar;
        }

        // The pause button is shown again here because PauseOnClick hides it.
        pause.gameObject.SetActive(true);
    }
    public void ResetEffect()
    {
        ShowBrokenGlass(false);
        ShowHighSpeed(false,false);
        ShowOvertake(false);	
        ShowCombo(false);
        // ShowOvertakeScore handles one side per call, so both sides are reset; hiding also
        // rewrites each label to "+0".
        ShowOvertakeScore(true,false);
        ShowOvertakeScore(false,false);
    }


    public void HideGameUI(bool isShowTween = true)
    {
        ShowGameUI(true,isShowTween);
    }

    public void ShowBrokenGlass(bool isShow)
    {
        if (brokenGlassEffect == null) return;
        if (isShow)
        {
            brokenGlassEffect.gameObject.SetActive(true);
        }
        else
        {
            brokenGlassEffect.gameObject.SetActive(false);
        }
    }

    public int HighScore
    {
        get
        {
            
            // The best score is taken as the first entry of LocalDB.rankList; an empty list gives
            // 0.
            List<RankObj> rankList = LocalDB.rankList;
            if (rankList.Count == 0)
                return 0;
            return rankList[0].score;
        }
    }

    public float GameUISpeed
    {
        get
        {
            return speedNum;
        }
        set
        {
            // Only the upper bound is clamped. With maxSpeed 200, a value of 215.7 stores 200 and
            // shows "200KM/H", while 123.9 shows "123KM/H" because the int cast truncates.
            float maxSpeed = Global.Instance.motos[selectCar].maxSpeed;
            speedNum = (value > maxSpeed ? maxSpeed : value);
            speedNumLabel.text = ((int)speedNum) + "KM/H";
        }
    }

    public float GameUIDistance
    {
        get
        {
            return distanceNum;
        }
        set
        {
            distanceNum = value;
            // N2 gives two decimals with the current culture's group separator, so 1234.5 shows as
            // "1,234.50KM" under en-US.
            distanceNumLabel.text = string.Format("{0:N2}", distanceNum) + "KM";
        }
    }
    public int GameUITime
    {
        get
        {
            return timeNum;
        }
        set
        {
            // Skips the formatting work when the value has not changed; the stored number is
            // passed on as milliseconds.
            if (timeNum == value)
            {
                return;
            }
            timeNum = value;
            timeNumLabel.text = TimeUtil.FormatMilliSecondsToString(timeNum, 2, false);
        }
    }

    public float GameUIHighSpeed
    {
        get
        {
            return highSpeedNum;
        }
        set
        {
            highSpeedNum = value;
            // N1 rounds to one decimal, so 87.46 shows as "87.5".
            highSpeedNumLable.text = string.Format("{0:N1}", highSpeedNum);
        }
    }

    public void ShowHighSpeed(bool isShow = true,bool isHideDelay = false)
    {
        // Show and hide act only on a change of active state, so repeated calls with the same flag
        // do nothing.
        if (isShow && !highSpeedTransform.gameObject.activeSelf)
        {
            ShowBtnsTween(TweenDirection.HorizontalLeft,highSpeedTransform, 0.5f, false);
        }
        else if (!isShow && highSpeedTransform.gameObject.activeSelf)
        {
            if(isHideDelay)
            {
                // A 1 s tween with no properties serves as a timer; the panel is deactivated when
                // it completes.
                Go.to(highSpeedTransform,1,new GoTweenConfig())
                .setOnCompleteHandler(c=>
                {
                    highSpeedTransform.gameObject.SetActive(false);
                }
                );
            }
            else
            {
                highSpeedTransform.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same pattern as ShowHighSpeed, but with no delayed hide.
    /// </summary>
    public void ShowOvertake(bool isShow)
    {
        if (isShow && !overtakeTransform.gameObject.activeSelf)
        {
            ShowBtnsTween(TweenDirection.HorizontalRight,overtakeTransform, 0.5f, false);
        }
        else if (!isShow && overtakeTransform.gameObject.activeSelf)
        {
            overtakeTransform.gameObject.SetActive(false);
        }
    }

    public void ShowOvertakeScore(bool isLeft, bool isShow)
    {
        // Each side's label text is its running bonus. Both labels are parsed on every call, so
        // each must hold an integer with an optional leading "+", or int.Parse throws.
        int leftScore = int.Parse(
            leftAddScoreTransform.GetComponent<UILabel>().text.Replace(
                                    "+",string.Empty));
        int rightScore = int.Parse(
            rightAddScoreTransform.GetComponent<UILabel>().text.Replace(
                                     "+",string.Empty));
        if (isLeft)
        {
            if (isShow)
            {
                //第一次显示
                if (!leftAddScoreTransform.gameObject.activeSelf)
                {
                    // The first showing starts the bonus at +10 and slides the label in. While the
                    // label stays visible, each further call adds 10, so "+10" becomes "+20", then
                    // "+30".
                    leftScore = 10;
                    leftAddScoreTransform.GetComponent<UILabel>().text 
                        = "+" + leftScore.ToString();
                    ShowBtnsTween(TweenDirection.HorizontalLeft,leftAddScoreTransform, 0.5f, false);
                }
                else
                {
                    leftScore += 10;
                    leftAddScoreTransform.GetComponent<UILabel>().text 
                        = "+" + leftScore.ToString();
                }
            }
            else
            {
                // Hiding resets the text to "+0" so the next showing starts over.
                leftScore = 0;
                leftAddScoreTransform.GetComponent<UILabel>().text 
                    = "+" + leftScore.ToString();
                leftAddScoreTransform.gameObject.SetActive(false);
            }
        }
        // The right side mirrors the left, sliding in from the other direction.
        if (!isLeft)
        {
            if (isShow)
            {
                if (!rightAddScoreTransform.gameObject.activeSelf)
                {
                    rightScore = 10;
                    rightAddScoreTransform.GetComponent<UILabel>().text 
                        = "+" + rightScore.ToString();
                    ShowBtnsTween(TweenDirection.HorizontalRight,rightAddScoreTransform, 0.5f, false);
                }
                else
                {
                    rightScore += 10;
                    rightAddScoreTransform.GetComponent<UILabel>().text 
                        = "+" + rightScore.ToString();
                }
            }
            else
            {
                rightScore = 0;
                rightAddScoreTransform.GetComponent<UILabel>().text 
                    = "+" + rightScore.ToString();
                rightAddScoreTransform.gameObject.SetActive(false);
            }
        }
    }
    public int GameUIComboNum
    {
        get
        {
            return comboNum;
        }
        set
        {
            comboNum = value;
            comboNumLabel.text = comboNum.ToString();
        }
    }

    public void ShowCombo(bool isShow = true)
    {
        if (isShow && !comboTransform.gameObject.activeSelf)
        {
            ShowBtnsTween(TweenDirection.HorizontalRight,comboTransform, 0.5f, false);
        }
        else if (!isShow && comboTransform.gameObject.activeSelf)
        {
            comboTransform.gameObject.SetActive(false);
        }
    }
    public int GameUIScore
    {
        get
        {
            return scoreNum;
        }
        set
        {
            scoreNum = value;
            scoreNumLabel.text = scoreNum.ToString();
        }
    }

    public void PauseOnClick()
    {
        //暂停游戏
        if (Game.Instance.NowGameState != Game.GameState.Run)
            return;
        // The shared pause flag also stops CountDownShow from starting its next digit.
        Global.m_gamePause = true;
        pause.gameObject.SetActive(false);
        RiseSdk.Instance.ShowAd("pause");
        Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
    }


    public void OnPressLeft()
    {
        isPressLeft = true;
    }

    public void OnReleaseLeft()
    {
        isPressLeft = false;
    }

    public void OnPressRight()
    {
        isPressRight = true;
    }

    public void OnReleaseRight()
    {
        isPressRight = false;
    }

    public static GameUI Instance
    {
        get
        {
            // If _instance hasn't been set yet, we grab it from the scene!
            // This will only happen the first time this reference is used.
            if (_instance == null)
                _instance = FindObjectOfType(typeof(GameUI)) as GameUI;
            return _instance;
        }
    }
}
