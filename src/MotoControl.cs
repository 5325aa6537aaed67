/*
 * Drives the player bike. In the Run state, each fixed step steers and moves the bike, lets the
 * camera follow, and updates speed from a small state machine. The same step checks the road
 * edges, counts high-speed time, overtakes and combos, and shapes the engine sound. InitMoto must
 * run first, because it reads the chosen bike's stats and creates the sound sources the other
 * methods use. A collision with the road edge or an npc car trigger clears input and switches the
 * game to AfterCollide; DeathContinueReset then restarts the bike where it crashed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MotoControl : MonoBehaviour
{
	static MotoControl _instance;

	public static MotoControl Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(MotoControl)) as MotoControl;
			}
		
			return _instance;
		}
	}

	public enum MotoState
	{
		Start,
		Run,
		AfterCollide,
		Over
	}
	
	public enum MotoSpeedState
	{
		StartRun,
		Normal,
		SpeedUp,
		SpeedDown,
		SlowDown
	}

	Global global;

	[HideInInspector]
	public GameControlInput inputControlLeft;
	[HideInInspector]
	public GameControlInput inputControlRight;
	[HideInInspector]
	public GameControlInput inputControlSpeedUp;
	[HideInInspector]
	public GameControlInput inputControlSpeedDown;

	[HideInInspector]
	public Transform trans;
	public Transform motoHeadstock;
	public Transform motoDashboardNneedle;
	public Transform motoDashboardDisplay;

	/// <summary>
	/// These are static, so the pose recorded by InitMoto is shared by every MotoControl.
	/// </summary>
	static Vector3 motoInitPos;
	static Vector3 motoInitEulerAngle;
	Vector3 motoHeadstockInitEulerAngle;
	static BoxCollider motoBoxCollider;
	Vector3 motoDeathPos;

	float minMotoSpeed;
	float maxMotoSpeed;
	int selectCar;
	int npcCarLayer;

	float inputControlX;
	float highSpeedTime = 0;
	public float totalHighSpeedTime = 0;
	int comboNum = 0;
	public int totalComboNum = 0;
	float overtakeTime = 0;
	float comboTime = 0;
	public int overtakeAddScore = 0;
	float leftOvertakeTime = 0;
	float rightOvertakeTime = 0;

	MotoSpeedState nowMotoSpeedState = MotoSpeedState.StartRun;

	private float _motoMoveSpeed;
	[HideInInspector]
	public float MotoMoveSpeed
	{
		get
		{
			return _motoMoveSpeed;
		}
		set
		{
			// Equal values return before the clamp; other values are limited to 0..maxMotoSpeed.
			// For example, with maxMotoSpeed 30, setting 35 stores 30 and setting -2 stores 0.
			if (_motoMoveSpeed == value)
				return;

			value = value > maxMotoSpeed ? maxMotoSpeed : (value < 0 ? 0 : value);
			_motoMoveSpeed = value;
		}
	}
	float motoMoveAcc;
	float motoDrag;

	public bool hasDashboard = false;
	public float minNeedleAngle;
	public float maxNeedleAngle;

	public enum MotoAxis
	{
		X,
		Y,
		Z
	}
	public MotoAxis motoAxis;
		
	public AudioClip engineClip;
	public AnimationCurve engineCurve;
	public float minEngineSoundPitch;
	public float midEngineSoundPitch;
	public float maxEngineSoundPitch;

	public AudioClip runClip;
	public AudioClip turnClip;
	public AudioClip speedUpClip;
	public AudioClip collisionClip;

	AudioSource engineSound;
	AudioSource runSound;
	AudioSource turnSound;
	AudioSource speedSound;
	AudioSource collisionSound;

	public float highSpeed;
	public float overtakeShowTime;
	public float comboIntervalDistance;
	public float comboIntervalTime;

	void Awake()
	{
		_instance = this;
		trans = transform;
		global = Global.Instance;
	}

	void Start () {
			
	}

	void FixedUpdate()
	{
		// While paused, nothing moves, the engine goes quiet and the dashboard stops updating.
		if (Global.m_gamePause)
		{
			engineSound.Stop();
			return;
		}

		switch (Game.Instance.NowGameState)
		{
		case Game.GameState.Run:
			// Movement uses the current speed, then the camera follows, and only after that is the
			// speed for the next step changed.
			UpdateMotoDriving();
			Game.Instance.UpdateCamera();
			UpdateMotoSpeedState();
			UpdateDetectCollisionWithRoad();
			UpdateSpecialDriving();
			EngineSound();
			break;
		default:
			{
				engineSound.Stop();
			}
			break;
		}

		// This runs in every unpaused game state, so the needle keeps tracking the UI speed after
		// a crash.
		if (hasDashboard)
		{
			UpdateDashboardSpeed();
		}
	}

	public void InitMoto()
	{
		selectCar = LocalDB.selectCar;
		global = Global.Instance;
		trans = transform;
		minMotoSpeed = global.motos[selectCar].minSpeed;
		maxMotoSpeed = global.motos[selectCar].maxSpeed;
		totalHighSpeedTime = 0;
		totalComboNum = 0;

		overtakeAddScore = 0;

		npcCarLayer = LayerMask.NameToLayer(Global.NPC_CAR_LAYER);

		InitSound();
		// The start pose is read from wherever the bike stands now; DeathContinueReset later
		// restores x, y and rotation from it.
		motoInitPos = trans.position;
		motoInitEulerAngle = trans.eulerAngles;
		motoHeadstockInitEulerAngle = motoHeadstock.localEulerAngles;

		// Clearing held buttons keeps a press from the previous run from driving the new one.
		inputControlLeft.isPressed = false;
		inputControlSpeedUp.isPressed = false;
		inputControlSpeedDown.isPressed = false;
		inputControlRight.isPressed = false;

		Game.Instance.ShowSpeedLine(false);
		nowMotoSpeedState = MotoSpeedState.StartRun;
		MotoMoveSpeed = 0;
		motoMoveAcc = global.motos[selectCar].acc;
		motoDrag = global.motos[selectCar].drag;
		motoBoxCollider = trans.GetComponent<BoxCollider>();
		trans.position = motoInitPos;
	}

	void InitSound()
	{
		engineSound = AudioManager.Instance.CreateSoundSource(trans, engineClip, 0, 0, true, false);
		runSound = AudioManager.Instance.CreateSoundSource(trans, runClip, 1, 1, true, false);
		turnSound = AudioManager.Instance.CreateSoundSource(trans, turnClip, 1, 1, false, false);
		speedSound = AudioManager.Instance.CreateSoundSource(trans, speedUpClip, 1, 1, true, false);
		collisionSound = AudioManager.Instance.CreateSoundSource(trans, collisionClip, 1, 1, false, false);
	}

	// 发动机声音
	void EngineSound()
	{
		if (!engineSound.isPlaying)
		{
			engineSound.Play();
		}

		if (engineSound != null)
		{
			float tVol = 0f;
			float pitch = 0f;

			// The target volume is the clamp of 1, which is 0.85. The volume moves toward it by
			// five times the frame time each step and is then capped by LocalDB.soundVolume.
			tVol = Mathf.Lerp(engineSound.volume, Mathf.Clamp (Mathf.Abs(1), 0.35f, 0.85f), Time.deltaTime * 5);

			// Up to minMotoSpeed, the pitch goes linearly from min to mid pitch. Above it,
			// engineCurve maps how far the speed is toward maxMotoSpeed onto mid to max pitch; for
			// example, min 20, max 40 and speed 30 evaluate the curve at 0.5.
			if (MotoMoveSpeed <= minMotoSpeed)
			{
				pitch = Mathf.Lerp(engineSound.pitch, Mathf.Lerp(minEngineSoundPitch, midEngineSoundPitch, MotoMoveSpeed / minMotoSpeed), Time.deltaTime * 5);
			} else
			{
				float newPitch = engineCurve.Evaluate((MotoMoveSpeed - minMotoSpeed) / (maxMotoSpeed - minMotoSpeed)) * (maxEngineSoundPitch - midEngineSoundPitch) + midEngineSoundPitch;
				pitch = Mathf.Lerp(engineSound.pitch, newPitch, Time.deltaTime * 5);
			}

			engineSound.pitch = pitch;

			if (tVol > LocalDB.soundVolume)
			{
				tVol = LocalDB.soundVolume;
			}
			engineSound.volume = tVol;
		}
	}

	// 摩托基础驾驶箱子
	void UpdateMotoDriving()
	{
		inputControlX = 0;
		bool hasSpeedChanged = false;

		if(inputControlRight != null)
		{
			// Right minus left gives the steering value, so pressing both cancels out.
			inputControlX = inputControlRight.inputValue;
		}

		if (inputControlLeft != null)
		{
			inputControlX -= inputControlLeft.inputValue;
		}

		if (inputControlSpeedUp.isPressed && nowMotoSpeedState != MotoSpeedState.StartRun)
		{
			nowMotoSpeedState = MotoSpeedState.SpeedUp;
			hasSpeedChanged = true;

			if (!Game.Instance.isShowSpeedLine)
			{
				Game.Instance.ShowSpeedLine(true);
			}
		}

		// This is checked after speed-up, so holding both buttons ends in SpeedDown; neither
		// button has any effect during StartRun.
		if (inputControlSpeedDown.isPressed && nowMotoSpeedState != MotoSpeedState.StartRun)
		{
			nowMotoSpeedState = MotoSpeedState.SpeedDown;
			hasSpeedChanged = true;

			if (Game.Instance.isShowSpeedLine)
			{
				Game.Instance.ShowSpeedLine(false);
			}
		}

		// With no speed button held, a bike within 4 of minSpeed snaps back through Normal, while
		// a faster one eases down through SlowDown.
		if (!hasSpeedChanged && MotoMoveSpeed > global.motos[selectCar].minSpeed)
		{
			if (MotoMoveSpeed - global.motos[selectCar].minSpeed < 4)
			{
				nowMotoSpeedState = MotoSpeedState.Normal;
			} else
			{
				nowMotoSpeedState = MotoSpeedState.SlowDown;
			}

			if (Game.Instance.isShowSpeedLine)
			{
				Game.Instance.ShowSpeedLine(false);
			}
		}

		// Steering sensitivity is twice LocalDB.gravitySensor.
		inputControlX *= LocalDB.gravitySensor + LocalDB.gravitySensor;

		float maxAngle = global.maxMotoTurnAngle;

		float motoTurnAngle;

		if(motoAxis == MotoAxis.Y)
		{
			// Each fixed step moves the roll 10 percent of the way to its target; for example,
			// going from 0 toward 30 degrees gives 3. With Y the z angle is used as is; otherwise
			// its sign is flipped both when read and when written.
			motoTurnAngle = Mathf.LerpAngle(trans.eulerAngles.z, inputControlX * maxAngle, 0.1f);
		} else
		{
			motoTurnAngle = Mathf.LerpAngle(-trans.eulerAngles.z, inputControlX * maxAngle, 0.1f);
		}

		float motoHeadstockYAngle = Mathf.LerpAngle(motoHeadstock.localEulerAngles.y, inputControlX * 10, 0.1f);

		if(motoAxis == MotoAxis.Y)
		{
			trans.eulerAngles = new Vector3(motoInitEulerAngle.x, motoInitEulerAngle.y, motoTurnAngle);
		} else
		{
			trans.eulerAngles = new Vector3(motoInitEulerAngle.x, motoInitEulerAngle.y, -motoTurnAngle);
		}

		// Sideways speed grows with forward speed: input 1 at speed 20 with a 0.02 step moves the
		// bike 0.04 units.
		float toRight = inputControlX * MotoMoveSpeed * Time.fixedDeltaTime * 0.1f;

		trans.position += new Vector3(toRight, 0, 0);

		trans.Translate(new Vector3(0, 0, MotoMoveSpeed) * Time.fixedDeltaTime, Space.World);

		// 车头摆动效果
		motoHeadstock.localEulerAngles = new Vector3(motoHeadstockInitEulerAngle.x, motoHeadstockYAngle, motoHeadstockInitEulerAngle.z);
	}

	void UpdateMotoSpeedState()
	{
		// Speed changes use Time.deltaTime, which equals the fixed step inside FixedUpdate; for
		// example, acc 10 with a 0.02 step adds 0.2 per step.
		switch (nowMotoSpeedState)
		{
		case MotoSpeedState.StartRun:
			if (MotoMoveSpeed <= minMotoSpeed)
			{
				MotoMoveSpeed += motoMoveAcc * Time.deltaTime;
			} else
			{
				nowMotoSpeedState = MotoSpeedState.Normal;
			}
			break;

		case MotoSpeedState.Normal:
			MotoMoveSpeed = minMotoSpeed;
			break;

		case MotoSpeedState.SpeedUp:
			if (MotoMoveSpeed >= maxMotoSpeed)
			{
				MotoMoveSpeed = maxMotoSpeed;
			} else
			{
				MotoMoveSpeed += motoMoveAcc * Time.deltaTime;
			}
			break;

		case MotoSpeedState.SlowDown:
			if (MotoMoveSpeed <= minMotoSpeed)
			{
				MotoMoveSpeed = minMotoSpeed;

				nowMotoSpeedState = MotoSpeedState.Normal;
			} else
			{
				MotoMoveSpeed -= motoMoveAcc * Time.deltaTime;
			}
			break;

		case MotoSpeedState.SpeedDown:
			if (MotoMoveSpeed <= minMotoSpeed)
			{
				MotoMoveSpeed = minMotoSpeed;
				nowMotoSpeedState = MotoSpeedState.Normal;
			} else
			{
				// Braking drops speed by acceleration times drag, so a drag above 1 slows the bike
				// faster than just letting go.
				MotoMoveSpeed -= motoMoveAcc * Time.deltaTime * motoDrag;
			}
			break;
		}
	}

// 道路感应系统
	void UpdateDetectCollisionWithRoad()
	{
		Vector3 motoPos = trans.position;

		// This is the distance to the nearer road edge, roadHalfSize minus the absolute x. For
		// example, half size 5 and x -5.2 give -0.2, which counts as a crash.
		float distanceRoadBorder = GameScene.Instance.roadHalfSize - (motoPos.x > 0 ? motoPos.x : -motoPos.x);

		if (distanceRoadBorder <= GameScene.Instance.warnningLine && distanceRoadBorder <= 0)
		{
			AfterCollider();
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.layer == npcCarLayer)
		{
			AfterCollider();
		}
	}

	void AfterCollider()
	{
        // Held buttons are released so they are not still active when the run continues.
        inputControlLeft.isPressed = false;
		inputControlSpeedUp.isPressed = false;
		inputControlSpeedDown.isPressed = false;
		inputControlRight.isPressed = false;

		Game.Instance.NowGameState = Game.GameState.AfterCollide;

		collisionSound.Play();

		// Stored for DeathContinueReset, which restarts the bike at this z.
		motoDeathPos = trans.position;
	}

	public void DeathContinueReset()
	{
		// The bike goes back to StartRun at speed 0 on the starting x and y, so it accelerates
		// again from the crash point.
		nowMotoSpeedState = MotoSpeedState.StartRun;
		MotoMoveSpeed = 0;

		trans.position = new Vector3(motoInitPos.x, motoInitPos.y, motoDeathPos.z);
		trans.eulerAngles = motoInitEulerAngle;
		motoHeadstock.localEulerAngles = motoHeadstockInitEulerAngle;
		Game.Instance.UpdateCamera();
	}

	// 仪表盘速度
	void UpdateDashboardSpeed()
	{
		if (motoDashboardNneedle != null)
		{
			// This is degrees per unit of speed. With angles -120 and 120 and maxSpeed 60 the rate
			// is 4, so speed 30 gives 0 degrees and speed 60 gives 120.
			float needleAngleRate = (Mathf.Abs(minNeedleAngle) + Mathf.Abs(maxNeedleAngle)) / global.motos[selectCar].maxSpeed;

			Vector3 newAngle = motoDashboardNneedle.localEulerAngles;
			newAngle.z = minNeedleAngle + GameUI.Instance.GameUISpeed * needleAngleRate;

			motoDashboardNneedle.localEulerAngles = newAngle;
		}

		if (motoDashboardDisplay != null)
		{
            motoDashboardDisplay.GetComponent<UILabel>().text = ((int)GameUI.Instance.GameUISpeed).ToString();
		}
	}

	// npc驾驶会有一定的奖励加分机制
	void UpdateSpecialDriving()
	{
		// udpate highSpeed numerical value
		if (MotoMoveSpeed >= highSpeed)
		{
			// The current streak is shown while speed is above highSpeed, and it is added to
			// totalHighSpeedTime and reset once speed drops.
			highSpeedTime += Time.deltaTime;
			GameUI.Instance.ShowHighSpeed(true, false);
			GameUI.Instance.GameUIHighSpeed = highSpeedTime;
		} else
		{
			totalHighSpeedTime += highSpeedTime;
			highSpeedTime = 0;
			GameUI.Instance.ShowHighSpeed(false,true);
		}

		// A combo ends comboIntervalTime after the last close overtake, and its count is added to
		// the total.
		if (Time.time - comboTime > comboIntervalTime)
		{
			totalComboNum += comboNum;
			comboNum = 0;
			GameUI.Instance.ShowCombo(false);
		}

		if (Time.time - overtakeTime > overtakeShowTime)
		{
			GameUI.Instance.ShowOvertake(false);
		}
		// The side score popups hide 2 seconds before the overtake banner does.
		if (Time.time - leftOvertakeTime > overtakeShowTime - 2)
		{
			GameUI.Instance.ShowOvertakeScore(true, false);
		}
		if (Time.time - rightOvertakeTime > overtakeShowTime - 2)
		{
			GameUI.Instance.ShowOvertakeScore(false, false);
		}

		List<NpcCarControl> activeNpcCars = NpcCarManager.Instance.activeNpcCars;

		for (int i = 0; i < activeNpcCars.Count; i++)
		{
			// Each car counts once, when it first falls behind the bike in z. It gives 10 points
			// and a popup on its side, plus a combo step if it is within comboIntervalDistance at
			// that moment.
			if (activeNpcCars[i].transform.position.z < trans.position.z && !activeNpcCars[i].isOvertake)
			{
				activeNpcCars[i].isOvertake = true;
				overtakeAddScore += 10;

				if (activeNpcCars[i].transform.position.x < trans.position.x)
				{
					leftOvertakeTime = Time.time;
					GameUI.Instance.ShowOvertakeScore(true, true);
				} else
				{
					rightOvertakeTime = Time.time;
					GameUI.Instance.ShowOvertakeScore(false, true);
				}

				if (Vector3.Distance(activeNpcCars[i].transform.position, trans.position) < comboIntervalDistance)
				{
					GameUI.Instance.ShowOvertake(true);
					overtakeTime = Time.time;
					comboTime = Time.time;

					comboNum ++;
					GameUI.Instance.GameUIComboNum = comboNum;

					// The combo label appears only from the second close overtake on.
					if (comboNum > 1)
					{
						GameUI.Instance.ShowCombo(true);
					}
				}
			}
		}
			
	}
}
