/*
 * Scatters reward pickups from a defeated monster. It picks landing spots on the navigation mesh
 * around the monster, spawns one prefab instance per spot at half the monster's height, and gives
 * each instance its start point and destination. All methods share the static posList_:
 * GenerateDropPositions rebuilds it on every drop call, and CheckOverlap reads it so that new
 * spots keep apart from those already accepted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DropManager
{
	private static List<Vector3> posList_ = new List<Vector3>();

	private static void GenerateDropPositions(Vector3 basePos, int count)
	{
		posList_.Clear();

		// count is only an upper bound, because positions that fail all their retries come back as
		// zero and are skipped.
		while (0 < count--)
		{
			Vector3 pos = GeneratePosition(basePos);
			if (!pos.Equals(Vector3.zero))
			{
				posList_.Add(pos);
			}
		}
	}

	private static Vector3 GeneratePosition(Vector3 basePos)
	{
		int retry = 10;

		while (0 < retry--)
		{
			Vector3 pos;
			// The offset has radius 6 and is then shifted by +1 on x and z, so spots fall in a
			// circle of radius 6 centred one unit off the base on both axes.
			Vector2 v2 = UnityEngine.Random.insideUnitCircle * 6.0f;
			pos.x = v2.x + 1.0f + basePos.x;
			pos.z = v2.y + 1.0f + basePos.z;
			pos.y = basePos.y;

			NavMeshHit hit;
			// A candidate needs a navmesh point within 1 unit in area mask 1; otherwise a retry is
			// used.
			if (!NavMesh.SamplePosition(pos, out hit, 1f, 1)) {
				continue;
			}

			// Rejects any spot closer than 1.5 to a spot already accepted for this drop.
			if (CheckOverlap(pos, 1.5f))
			{
				continue;
			}

			return pos;
		}

		return Vector3.zero;
	}

	private static bool CheckOverlap(Vector3 pos, float range)
	{
		// Squared distances are compared, so range is squared once here: 1.5 becomes 2.25.
		range *= range;


		foreach (Vector3 pos2 in posList_)
		{
			Vector3 dist = pos2 - pos;
			if (dist.sqrMagnitude < range)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Drop items 코인을 뿌립니다.
	/// </summary>
	/// <param name="mobAI">monster Ai</param>
	/// <param name="coinCount">코인 갯수</param>
	/// <param name="coin">코인 값</param>
	public static void DropItems(AI mobAI, int coinCount=0, int coin=0)
	{
		GameObject prefab = AssetBundleLoader.Load<GameObject>("item/DroppedCoin.prefab");

		if (0 == coinCount)
		{
			// The integer Range excludes its upper bound, so the default is 10 to 20 coins.
			coinCount = UnityEngine.Random.Range(10, 21);
		}

		if (0 == coin)
		{
			coin = mobAI.data.coin;
		}

		// 코인을 떨궈줄 위치를 생성합니다.
		GenerateDropPositions(mobAI.GetPosition(), coinCount);

		Vector3 hitPos = mobAI.GetPosition();
		hitPos.y += mobAI.GetHeight() * 0.5f;

		coinCount = posList_.Count; // 떨궈줄 코인 갯수가 이동 가능한 코인 갯수가 틀릴 수 있으므로 다시 할당.
		for (int i=0; i<posList_.Count; i++)
		{
			GameObject pickup = UnityEngine.Object.Instantiate(prefab) as GameObject;
			// The total is split evenly and rounded up: 100 coin over 15 spots gives 7 each, 105
			// in total. With no spots, the loop does not run.
			pickup.SendMessage("SetCoin", Mathf.CeilToInt((float)coin/(float)coinCount));
			pickup.transform.position = hitPos;
			pickup.SendMessage("SetStartPosition", hitPos);
			pickup.SendMessage("SetDestination", posList_[i]);
		}
	}

	public static void DropCrackReward(AI mobAI)
	{
		GameObject prefab = AssetBundleLoader.Load<GameObject>("item/DroppedCrack.prefab");

		// Nothing drops if the prefab fails to load.
		if (null != prefab)
		{
			// keyitem을 떨궈줄 위치를 생성합니다.
			GenerateDropPositions(mobAI.GetPosition(), 1);

			Vector3 hitPos = mobAI.GetPosition();
			hitPos.y += mobAI.GetHeight() * 0.5f;

			for(int i = 0; i < posList_.Count; ++i)
			{
				GameObject dropItem = UnityEngine.Object.Instantiate(prefab) as GameObject;
				dropItem.transform.position = hitPos;
				DroppedCrack droppedCrack = dropItem.GetComponent<DroppedCrack>();
				if (null != droppedCrack)
				{
					// The crack homes in on the local player's object once it has landed.
					droppedCrack.SetDrop(hitPos, posList_[i], LevelManager.instance.GetMyPlayer());
				}
			}
		}
	}
}
