using System;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	// A prize given with Player.Reward (the slot machine's prizes).
	[Serializable]
	public class QuestReward
	{
		public QuestManager.QuestReward.RewardType type;
		public int amount;

		public enum RewardType
		{
			Gems, Item
		}
	}
}
