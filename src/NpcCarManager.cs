/*
 * Pools npc cars and spawns them ahead of the bike. CreateNpcCar builds singleNpcCarNum inactive
 * copies of every type once. GenerateNpcCars activates some of them after each stretch of road,
 * UpdateActiveCars retires those left behind, and ClearActiveCars deactivates all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcCarManager : MonoBehaviour
{
	//生成下一个车子距离相对玩家车的相对位置
	[Tooltip("npc车生成位置距离")]
	public float npcCarWithPos;

	//每隔多少距离生成npc车
	[Tooltip("每隔多少距离生成npc车")]
	public float npcCarGenerateIntervalDis;
	//每隔多少距离生成npc车个数
	[Tooltip("每隔多少距离生成npc车个数")]
	public float npcCarGenerateNum;
	//每隔多少距离生成npc车概率
	[Tooltip("每隔多少距离生成npc车概率")]
	public float npcCarGenerateProbability;

	static NpcCarManager _instance;
	public static NpcCarManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(NpcCarManager)) as NpcCarManager;
			}

			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		global = Global.Instance;
	}

	const string npcCarPrefabLocation = "Car/";

	Global global;

	[HideInInspector]
	public List<NpcCarControl> activeNpcCars;
	List<NpcCarControl> allNpcCars;

	int npcCarNum;
	int singleNpcCarNum;
	float lastPos = 0;

	public void CreateNpcCar()
	{
		// allNpcCars is ordered by type, so type t owns indices t*singleNpcCarNum up to
		// t*singleNpcCarNum+singleNpcCarNum-1. For example, 4 cars per type put type 2 at indices
		// 8 to 11.
		activeNpcCars = new List<NpcCarControl>();
		allNpcCars = new List<NpcCarControl>();

		npcCarNum = global.npcCars.Count;
		singleNpcCarNum = global.singleNpcCarNum;

		for (int i = 0; i < npcCarNum; i++)
		{
			for (int j = 0; j < singleNpcCarNum; j++)
			{
				GameObject npcCarObj = Instantiate(global.npcCars[i].prefab);
				npcCarObj.transform.parent = transform;
				npcCarObj.name = Global.Instance.npcCars[i].name + j;
				npcCarObj.SetActive(false);
				allNpcCars.Add(npcCarObj.GetComponent<NpcCarControl>());
			}
		}
	}

	public void ResetNpcCar()
	{
		// The next spawn waits until the bike is npcCarGenerateIntervalDis past z 0.
		lastPos = 0;
	}

	// 检查是否生成车子
	public void GenerateNpcCars()
	{
		if (Game.Instance.myMotoControl.transform.position.z - lastPos < npcCarGenerateIntervalDis ||
		    activeNpcCars.Count >= allNpcCars.Count)
			return;

		for (int i = 0; i < npcCarGenerateNum; i++)
		{
			// A failed roll ends this batch early.
			if (Random.Range(0f, 1f) > npcCarGenerateProbability)
				break;

			int type = -1;
			float rand = Random.Range(0f, 1f);
			float calcRand = 0;

			// Example: chances 0.3 and 0.5 with a roll of 0.6 pick type 1, while a roll of 0.9
			// picks no type.
			for (int j = 0; j < npcCarNum; j++)
			{
				calcRand += global.npcCars[j].appearProbablity;
				if (rand < calcRand)
				{
					type = j;

					break;
				}
			}

			// Returning here, or at the next check, skips updating lastPos, so the next call tries
			// again.
			if (type == -1)
				return;

			NpcCarControl nextCarControl = null;
			for (int k = 0; k < singleNpcCarNum; k++)
			{
				// Takes the first copy of this type that is not already active.
				if (activeNpcCars.Contains(allNpcCars[type * singleNpcCarNum + k]))
					continue;
				nextCarControl = allNpcCars[type * singleNpcCarNum + k];
				break;
			}

			if (nextCarControl == null)
				return;
			
			nextCarControl.npcCarType = type;
			nextCarControl.InitNpcCar();
			activeNpcCars.Add(nextCarControl);
		}

		lastPos = Game.Instance.myMotoControl.transform.position.z;
	}

	// 更新当前活动的车子状态
	public void UpdateActiveCars(float outSign)
	{
		// Walks backward so RemoveAt does not skip the next entry. With outSign 100, cars at z 90
		// or less are removed.
		for (int i = activeNpcCars.Count - 1; i >= 0; i--)
		{
			NpcCarControl targetControl = activeNpcCars[i];

			if (targetControl.transform.position.z <= outSign - 10)
			{
				targetControl.gameObject.SetActive(false);
				activeNpcCars.RemoveAt(i);
			}
		}
	}

	// 清除活动车辆
	public void ClearActiveCars()
	{
		for (int i = activeNpcCars.Count - 1; i >= 0; i--)
		{
			NpcCarControl targetControl = activeNpcCars[i];
			targetControl.gameObject.SetActive(false);
		}

		activeNpcCars.Clear();
	}
}
