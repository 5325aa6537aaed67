/*
 * Holds game-wide tuning read through Global.Instance: bike and npc car stats, spawn lanes, goal
 * tables, and constant ids and names. Awake keeps the first instance and ignores any later one.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Global : MonoBehaviour
{
	/// <summary>
	/// MotoControl and NpcCarControl check this and skip their fixed updates while it is true.
	/// </summary>
	public static bool m_gamePause = false;

    public static Global Instance { get; private set; }

	public static class ConstGlobal
	{
		public const int CAR_PLAYER = 100;


		public const int CAR_BLUE = 0;
		public const int CAR_GREEN = 1;
		public const int CAR_OIL = 2;
		public const int CAR_PIKA = 3;
		public const int CAR_YELLOW = 4;

		/// <summary>
		/// MOTO_MIN and MOTO_MAX bound the bike ids 5 to 8 inclusive.
		/// </summary>
		public const int MOTO_MIN = 5;

		public const int MOTO_0 = 5;
		public const int MOTO_1 = 6;
		public const int MOTO_2 = 7;
		public const int MOTO_3 = 8;

		public const int MOTO_MAX = 8;
	}

	public const string APP_ID = "com.selvivan.DeathMoto3D";
	public const string AU_MENU = "MenuBG";
	public const string AU_CLICK = "Click";
	public const string AU_START = "GameStart";
	public const string AU_GAMEBG = "GameBG1";

	public const string NPC_CAR_LAYER = "NpcCar";

	public float maxMotoTurnAngle;

	public float maxGravitySensorAngle;

	[System.Serializable]
	public class Moto
	{
		public string name;
		public GameObject prefab;
		public int price;
		public float mass;
		public float drag;
		public float minSpeed;
		public float maxSpeed;
		public float acc; 
	}

	public List<Moto> motos;

	[System.Serializable]
	public class NpcCar
	{
		public string name;
		public GameObject prefab;
		public float baseSpeed;
		public float mass;
		public float drag;
		/// <summary>
		/// NpcCarManager picks a type by adding these up in list order and comparing the running
		/// sum with one random number in 0 to 1. Any part of that range left over picks no car.
		/// </summary>
		[Tooltip("NpcCar刷车几率总和不超过1")]
		public float appearProbablity;
	}

	public List<NpcCar> npcCars;
	//npc车辆个数
	[Tooltip("场景中生成的单个NpcCar的数量")]
	public int singleNpcCarNum;
	public float minNpcCarGeneratePosZ;
	public float maxNpcCarGeneratePosZ;
	public float npcCarWithDis;
	/// <summary>
	/// InitNpcCar picks one of these x positions at random for each spawned car.
	/// </summary>
	public float[] npcCarGeneratePosX;

	public string defaultPlayerName;
	public int frameRate;
	public int maxRankSize;

	/// <summary>
	/// Each entry pairs a count to reach with the gold it pays.
	/// </summary>
	[System.Serializable]
	public struct GoalSet
	{
		public int completeNum;
		public int rewardGold;
	}
		
	public List<GoalSet> score;
	public List<GoalSet> highSpeedTime;
	public List<GoalSet> nearOvertake;
	public List<GoalSet> comboNum;
	public List<GoalSet> driveDistance;


    void Awake()
    {
        // This also runs in edit mode; a second Global keeps running but never replaces Instance.
        if (Instance != null)
        {
            Debug.LogWarning("Already has Global object.");
            return;
        }

        Instance = this;
    }
}
