/*
 * Runs one ride of the game from the camera object that carries this component, which it uses as
 * cameraTrans. Start calls FirstInitGame once to record the starting camera and skybox transforms.
 * That then calls InitGame, which spawns the player's moto and enters Countdown. StartGame
 * switches to Run, and RestartGame disposes the scene before InitGame runs again. While unpaused,
 * Update steps the state: from AfterCollide it goes to OverRotateCamera, which flies the camera
 * down until it is below height 1, then Over, whose setter pauses the game and asks for the
 * watch-ad dialog.
 */
using UnityEngine;
using IceEngine;
using IceEngine.Utils;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class Game : MonoBehaviour
{
    public enum GameState
    {
        Run,
        Over,
        AfterCollide,
        Countdown,
        OverRotateCamera
    }

    // Private members.
    private GameState _nowGameState;
    // public members.
    [HideInInspector]
    public MotoControl myMotoControl;
    /// <summary>
    /// Static, so the spawned moto and its start position outlive this component; LoadMyMoto
    /// destroys any previous one before spawning.
    /// </summary>
    private static GameObject myMoto;
    public static Transform myMotoTrans;
    private static Vector3 myMotoInitPos;
    private Transform cameraTrans;
    [HideInInspector]
    public Vector3 cameraInitPos;
    private Vector3 cameraInitEulerAngles;
    private static int selectCar;
    [HideInInspector]
    public float myMotoDriveDistance;

    public float shakeCameraTime = 0.1f;
    public Vector3 shakeCameraVector3 = new Vector3(0.01f, 0.01f, 0.0f);

    private static Game _instance;

    public Transform skybox;
    private Vector3 skyboxInitPos;
    private Vector3 skyboxInitEulerAngles;
    public Transform speedLine;
    [HideInInspector]
    public bool isShowSpeedLine;

    private bool isShakeCamera;
    public Transform sceneCamera;
    private float rotateCameraTime;
    private float gameTime;

    private float flashInterval = 0.2f;
    private bool isFlashMoto;

    public static Game Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Game)) as Game;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        IceTimer.Start(1, 1, null, ShowBanner, true);
    }

    void Start()
    {
        Application.targetFrameRate = Global.Instance.frameRate;
        FirstInitGame();
   }

    void Update()
    {
        // While paused nothing below runs, not even the runTime counter. Entering Over sets this
        // flag, so the Over state then sits idle until something unpauses.
        if (Global.m_gamePause)
        {
            return;
        }
        LocalDB.runTime += Time.deltaTime;
        switch (this.NowGameState)
        {
            case Game.GameState.Run:
                // A new shake starts only after the last one's completion handler clears the flag,
                // so shakes run back to back for as long as the state is Run.
                if (!this.isShakeCamera)
                {
                    this.ShakeCamera();
                }
                UpdateNpcCar();
                UpdateGameUI();
                GameScene.Instance.UpdateGround();
                break;
            case Game.GameState.AfterCollide:
                ShowSpeedLine(false);
                GameUI.Instance.ShowBrokenGlass(true);
                this.NowGameState = GameState.OverRotateCamera;
                break;
            case Game.GameState.Countdown:
                break;
            case Game.GameState.OverRotateCamera:
                // rotateCameraTime is reset so that the next fall starts with no downward speed.
                if (this.cameraTrans.position.y >= 1)
                {
                    this.RotateCamera();
                }
                else
                {
                    this.rotateCameraTime = 0;
                    this.NowGameState = GameState.Over;
                }

                break;
        }
    }

    /// <summary>
    /// Follows the moto without taking its pitch or yaw: x tracks the moto, y stays at the starting
    /// height, and only the z rotation copies the moto's roll, mirrored as 360 minus the angle for
    /// the Y axis.
    /// </summary>
    public void UpdateCamera()
    {

        float destAngle;
        if (myMotoControl.motoAxis == MotoControl.MotoAxis.Y)
        {
            destAngle = 360.0f - myMotoControl.transform.eulerAngles.z;
        }
        else
        {
            destAngle = myMotoControl.transform.eulerAngles.z;
        }

        Vector3 destVector3 = new Vector3();
        destVector3.x = myMotoTrans.position.x;
        // Keeps the starting gap behind the moto: with cameraInitPos.z -5 and a moto that started
        // at z 0, a moto at z 40 puts the camera at z 35.
        destVector3.z = myMotoTrans.position.z - Mathf.Abs(this.cameraInitPos.z) - myMotoInitPos.z;
        destVector3.y = this.cameraInitPos.y;
        cameraTrans.position = destVector3;
        cameraTrans.eulerAngles = new Vector3(cameraTrans.eulerAngles.x, cameraTrans.eulerAngles.y, destAngle);
        this.skybox.position = new Vector3(skyboxInitPos.x, skyboxInitPos.y, skyboxInitPos.z + cameraTrans.position.z);
        this.skybox.eulerAngles = skyboxInitEulerAngles;

    }

    public void ShowSpeedLine(bool value = true)
    {
        this.speedLine.gameObject.SetActive(value);
        this.isShowSpeedLine = value;
    }

    /// <summary>
    /// Shakes sceneCamera's position for shakeCameraTime seconds, then resets its local position to
    /// zero, so its resting place is its parent's origin.
    /// </summary>
    private void ShakeCamera()
    {
        isShakeCamera = true;
        Go.to(
                this.sceneCamera,      //target object to animate
                this.shakeCameraTime,                  //total time for tween
                new GoTweenConfig()                 //new goTween config instance
                            .shake(shakeCameraVector3, GoShakeType.Position, 1, true)
            ).setOnCompleteHandler((AbstractGoTween c) =>
            {
                isShakeCamera = false;
                this.sceneCamera.localPosition = Vector3.zero;
            });

    }

    private void RotateCamera()
    {
        float downSpeed = -10;
        // Launch speed grows with moto speed: 100 gives 10, and 150 gives 15 + 0.5 = 15.5; the
        // extra term applies only above 120.
        float flyingSpeed = myMotoControl.MotoMoveSpeed > 120 ? (myMotoControl.MotoMoveSpeed * 0.1f + (myMotoControl.MotoMoveSpeed - 100) * 0.01f) : (myMotoControl.MotoMoveSpeed * 0.1f);
        float flyingAngleX = 70;
        Vector3 vectorDown = Vector3.zero;
        // Euler(70,0,0) tips the up vector 70 degrees toward forward, giving about (0, 0.34, 0.94)
        // times flyingSpeed: mostly forward, slightly up.
        Vector3 vectorFlying = Quaternion.Euler(new Vector3(flyingAngleX, 0, 0)) * Vector3.up * flyingSpeed;
        // The downward part grows by 10 units per second for each second of the fall, like
        // gravity, so the camera arcs up and then down; this.transform is cameraTrans.
        vectorDown.y = downSpeed * (this.rotateCameraTime += Time.deltaTime);
        this.transform.position += (vectorFlying + vectorDown) * Time.deltaTime;
        if (myMotoControl.MotoMoveSpeed > 100)
            cameraTrans.Rotate(new Vector3(Time.deltaTime * 250, 0, 0));
        else
            cameraTrans.Rotate(new Vector3(Time.deltaTime * 100, 0, 0));
    }

    public void ChangeSoundVolume()
    {
    }

    private void UpdateGameUI()
    {
        gameTime += Time.deltaTime;
        // Speed divided by 3600 turns a per-hour rate into a per-second one: at 180, one second
        // adds 0.05.
        myMotoDriveDistance += myMotoControl.MotoMoveSpeed / 3600 * Time.deltaTime;

        GameUI.Instance.GameUITime = (int)(this.gameTime * 1000);
        GameUI.Instance.GameUIDistance = this.myMotoDriveDistance;
        GameUI.Instance.GameUISpeed = myMotoControl.MotoMoveSpeed;
        // 24 per unit of high-speed time, 50 per combo and 375 per unit of distance, plus the
        // overtake score, truncated; distance 2 alone gives 750.
        GameUI.Instance.GameUIScore = (int)(myMotoControl.totalHighSpeedTime * 2.4 * 10
                + myMotoControl.totalComboNum * 5 * 10
                + myMotoDriveDistance * 37.5 * 10
                + myMotoControl.overtakeAddScore
        );
    }

    private void UpdateNpcCar()
    {
        // Active cars are updated every frame against the camera's z, but new ones are generated
        // only on every tenth frame.
        NpcCarManager.Instance.UpdateActiveCars(cameraTrans.position.z);

        if (Time.frameCount % 10 == 0)
            NpcCarManager.Instance.GenerateNpcCars();

    }

    private void GC()
    {
        SafeObjPool<GameObject>.GC();
    }

    void OnDestroy()
    {
        // Clearing the static reference makes Instance search the scene again instead of returning
        // a destroyed object.
        _instance = null;
    }

    private void LoadMyMoto()
    {
        if (myMoto != null)
        {
            DestroyImmediate(myMoto);
        }

        selectCar = LocalDB.selectCar;
        myMoto = Instantiate(Global.Instance.motos[selectCar].prefab);
        myMoto.name = "MyMoto";
        myMotoControl = myMoto.GetComponent<MotoControl>();
        GameUI.Instance.UpdateGameControlUI();
        myMotoControl.InitMoto();
        myMotoTrans = myMoto.transform;
        myMotoInitPos = myMotoTrans.position;
    }

    private void FirstInitGame()
    {
        cameraTrans = this.transform;
        for (int i = 0; i < Global.Instance.motos.Count; i++)
        {
            GameObject moto = GameObject.Find("Moto" + i);
            if (moto != null)
                moto.SetActive(false);
        }
        // Captured once, so that InitGame can restore them on every restart.
        cameraInitPos = cameraTrans.position;
        cameraInitEulerAngles = cameraTrans.eulerAngles;
        skyboxInitPos = skybox.position;
        skyboxInitEulerAngles = skybox.eulerAngles;
        // GC is invoked by name every 30 seconds after a 50-second delay; renaming that method
        // stops it without any error.
        InvokeRepeating("GC", 50, 30);
        this.InitGame();
    }

    public void InitGame()
    {
        LoadMyMoto();
        GameUI.Instance.ResetEffect();
        GameUI.Instance.HideGameUI(false);
        cameraTrans.position = cameraInitPos;
        cameraTrans.eulerAngles = cameraInitEulerAngles;
        skybox.position = skyboxInitPos;
        skybox.eulerAngles = skyboxInitEulerAngles;

        Global.m_gamePause = false;
        myMotoDriveDistance = 0;
        GameScene.Instance.InitScene();
        StartCountDown();
    }

    public void StartCountDown()
    {
        NowGameState = GameState.Countdown;
        Facade.Instance.SendNotification(Notifications.SHOW_COUNTDOWN);
    }

    public void RestartGame()
    {
        gameTime = 0;
        GameUI.Instance.ResetGameUI(isResume: false);
        this.Dispose();
        InitGame();
    }

    public void Dispose()
    {
        GameScene.Instance.DestroyGameScene();
        NpcCarManager.Instance.ClearActiveCars();
    }

    public void StartGame()
    {
        GameUI.Instance.ResetGameUI(isResume: false);
        this.NowGameState = GameState.Run;
    }

    public void ResumeGame()
    {
        GameUI.Instance.ResetGameUI(isResume: true);
    }

    public void WatchAdContinue()
    {
        Global.m_gamePause = false;
        GameUI.Instance.ResetEffect();
        GameUI.Instance.ResetGameUI(isResume: true);
        myMotoControl.DeathContinueReset();
        cameraTrans.eulerAngles = this.cameraInitEulerAngles;
        this.isFlashMoto = true;
        this.isFlashMoto = false;
        myMotoControl.gameObject.SetActive(true);

        this.NowGameState = GameState.Run;
    }

    private void FlashMoto()
    {
        // flashInterval starts at 0.2, so the first call toggles at once; after that the moto's
        // active state flips whenever more than 0.2 seconds have built up.
        flashInterval += Time.deltaTime;
        if (flashInterval > 0.2f)
        {
            flashInterval = 0;
            myMotoControl.gameObject.SetActive(!myMotoControl.gameObject.activeSelf);
        }
    }

    // Getter & Setter
    public GameState NowGameState
    {
        get { return _nowGameState; }
        set
        {
            // Side effects run before the value is stored, and they run again even when the value
            // is unchanged. Over pauses the game, hides the game UI and requests the watch-ad
            // dialog; Countdown unpauses.
            switch (value)
            {
                case GameState.Run:
                    break;
                case GameState.Countdown:
                    Global.m_gamePause = false;
                    break;
                case GameState.Over:
                    Global.m_gamePause = true;
                    GameUI.Instance.HideGameUI(true);
                    Facade.Instance.SendNotification(Notifications.SHOW_WATCH_AD);
                    break;
                case GameState.AfterCollide:
                    break;
            }
            _nowGameState = value;
        }
    }

    public void ShowBanner()
    {
        RiseSdk.Instance.ShowBanner("MB");
    }
}
