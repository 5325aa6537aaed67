/*
 * Places a pooled npc car in a random lane ahead of the traffic, then moves it forward at its
 * type's base speed while the game runs unpaused.
 */
using UnityEngine;

public class NpcCarControl : MonoBehaviour
{
	[HideInInspector]
	public int npcCarType;
	[HideInInspector]
	public bool isOvertake = false;

	float npcSpeed;

	/// <summary>
	/// npcCarType must be set before this call, as NpcCarManager does.
	/// </summary>
	public void InitNpcCar()
	{
		isOvertake = false;
		npcSpeed = Global.Instance.npcCars[npcCarType].baseSpeed;
		float x = Global.Instance.npcCarGeneratePosX[Random.Range(0, Global.Instance.npcCarGeneratePosX.Length)];
		float y = this.transform.position.y;

		float z;
		// The car is not in the list yet, so the last entry is the car added most recently; the
		// new car goes 40 units past it.
		if (NpcCarManager.Instance.activeNpcCars.Count > 0)
		{
			NpcCarControl lastCarControl = NpcCarManager.Instance.activeNpcCars[NpcCarManager.Instance.activeNpcCars.Count - 1];
			z = lastCarControl.transform.position.z + 40;
		} else
		{
			z = Game.myMotoTrans.position.z + NpcCarManager.Instance.npcCarWithPos;
		}

		this.transform.position = new Vector3(x, y, z);

		gameObject.SetActive(true);
	}

	void FixedUpdate ()
	{
		if (Game.Instance.NowGameState != Game.GameState.Run || Global.m_gamePause)
			return;

		Vector3 pos = this.transform.position;
		pos.z += npcSpeed * Time.fixedDeltaTime;
		this.transform.position = pos;
	}
}
