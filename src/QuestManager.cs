using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class QuestManager : MonoBehaviour
{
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
