/*
 * Keeps the player's three active objectives and the history of completed ones. Plain
 * ObjectiveData arrays are stored for serialization, and Init rebuilds the live Objective lists
 * from them. Replacements come from objectiveSequence, read in order through
 * currentObjectiveIndex; running past its end raises objectivesLevel and generates a new sequence.
 * CompleteObjective moves an objective to the history, draws the next one and rewrites both data
 * arrays, so Init must run first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class ObjectiveStats {

	/// <summary>
	/// Rebuilt by Init from the data arrays and not saved.
	/// </summary>
	[NonSerialized]
	public List<Objective> currentObjectives;
	[NonSerialized]
	public List<Objective> completedObjectives;  

	  
	public ObjectiveData[] currentObjectivesData; 
	public ObjectiveData[] completedObjectivesData;

	public int [] objectiveSequence;
	public int currentObjectiveIndex;

	public int objectivesLevel = 1;

	[NonSerialized]
	List<ObjectiveData> completedTmpList = new List<ObjectiveData>(100);

	public ObjectiveStats () 
	{
		objectivesLevel = 1;
		completedObjectivesData = new ObjectiveData[0];
		objectiveSequence = new int[0];
		currentObjectiveIndex = 0;
		currentObjectivesData = new ObjectiveData[0];
	}

	public void Init () 
	{
		if (completedTmpList ==  null) 
		{
			completedTmpList = new List<ObjectiveData> (100);
		}

		completedTmpList.Clear ();

		// Any stored count other than three discards all saved objective state.
		if (currentObjectivesData.Length != 3) 
		{
			Reset ();
		}

		

		currentObjectives = new List<Objective> (currentObjectivesData.Length);

		for (int i = 0; i < currentObjectivesData.Length; ++i) 
		{
			var tmp_obj = ObjectivesManager.Objectives.Find (o => o.index == currentObjectivesData[i].index);
			Objective obj = null;

			// A saved index with no matching prototype is replaced by the next sequence entry, and
			// that slot's data is overwritten with it.
			if (tmp_obj == null) 
			{
				obj = GetNextFromSequence (0);
				currentObjectivesData[i] = new ObjectiveData () 
					{ index = obj.index, level = obj.level, startProgress = obj.GetActualProgress() };
			} 
			else 
			{
				obj = tmp_obj.Clone ();
			}
			
			obj.BindData (currentObjectivesData[i]);

			// Moves the slot through the sequence until a pickable objective appears, giving up
			// after 100 tries and keeping the last candidate.
			int counter = 0;
			while (!obj.IsReadyToPick())
			{
				counter++;
				if (counter > 100) 
				{					
					Debug.Log (string.Format("{0}" + "OBJ MANA", ""));
					break;
				}
				currentObjectivesData[i].index =
					objectiveSequence.NextItem(currentObjectivesData[i].index);
				obj = ObjectivesManager.Objectives.Find
					(o => o.index == currentObjectivesData[i].index).Clone ();
			}
			// Bound again because the loop may have replaced obj with a new, unbound clone.
			obj.BindData (currentObjectivesData[i]);
			currentObjectives.Add (obj);
		}

		completedObjectives = new List<Objective> (completedObjectivesData.Length);
		for (int i = 0; i < completedObjectivesData.Length; ++i) 
		{
			var tmp_obj = ObjectivesManager.Objectives.Find (o => o.index == completedObjectivesData[i].index);
			if (tmp_obj != null) 
			{
				var comp_obj = tmp_obj.Clone ();
				comp_obj.BindData (completedObjectivesData[i]);
				completedObjectives.Add (comp_obj);
			}
		}

		// Rewrites the first Count data entries from the rebuilt objectives, so saved levels come
		// back clamped by BindData.
		for (int i = 0; i < completedObjectives.Count; i++) 
		{
			var obj = completedObjectives[i];
			completedObjectivesData[i] = new ObjectiveData () { index = obj.index, level = obj.level, startProgress = obj.startProgress  };
		}


	}

	public void LevelUp () 
	{
		objectivesLevel++;
		currentObjectiveIndex = 0;
		objectiveSequence = ObjectivesManager.GenerateSequence();
	}

	public Objective CompleteObjective (Objective objective) 
	{
		var obj = currentObjectives.Find (o => o.index == objective.index);

		// The newest completion goes to index 0 of the history.
		completedObjectives.Insert (0, obj);

		Game.playerStats.objectivesCompleted = Game.playerStats.objectiveStats.completedObjectives.Count;

		currentObjectives.Remove (obj);

		var tmp_list = new List<ObjectiveData>(currentObjectivesData);
		var tmp_index = tmp_list.FindIndex (o => o.index == obj.index);

		if (tmp_index >= 0)
		{
			tmp_list.RemoveAt (tmp_index);
		}

		// Passing the finished index keeps the same objective from being drawn straight back.
		var nextObjective = GetNextFromSequence (objective.index);
		if (nextObjective == null) 
		{
			Debug.Log (string.Format("{0}" + "next is null", ""));
			return currentObjectives[0];
		}

		completedTmpList.Clear ();
		completedTmpList.AddRange (completedObjectivesData);
		// The history entry records the current objectivesLevel, not the level the objective was
		// bound with.
		completedTmpList.Insert (0, new ObjectiveData () { index = obj.index, level = objectivesLevel, startProgress = obj.startProgress });

		ObjectiveData tmp_obj_data = 
			new ObjectiveData () { index = nextObjective.index, level = objectivesLevel, startProgress = nextObjective.startProgress };
		nextObjective.BindData (tmp_obj_data);

		completedObjectivesData = completedTmpList.ToArray();
		tmp_list.Add (tmp_obj_data);
		currentObjectives.Add (nextObjective);

		currentObjectivesData = tmp_list.ToArray ();

		// Unlocks once ten or more completions are stored; the second achievement is incremented
		// on every completion.
		if(completedObjectivesData.Length >= 10) 
		{
			GooglePlayServices.UnlockAchievement ("ACHIEVEMENT_ID_PLACEHOLDER_1");
		}

		GooglePlayServices.IncrementAchievement ("ACHIEVEMENT_ID_PLACEHOLDER_2", 1);

		return nextObjective;
	}

	public void ResetObjectives () 
	{
		Init ();
	}

	public Objective GetNextFromSequence (int prev) 
	{
		// When the sequence is used up, LevelUp raises the level and starts a new sequence.
		if (currentObjectiveIndex >= objectiveSequence.Length) 
		{
			LevelUp ();
		}

		var objIndex = objectiveSequence[currentObjectiveIndex];

		// An out-of-range entry is replaced by a random valid index and written back, so a later
		// read of this slot gives the same result.
		if(objIndex >= ObjectivesManager.Objectives.Count)
		{
			objIndex = UnityEngine.Random.Range (0, ObjectivesManager.Objectives.Count);
			objectiveSequence[currentObjectiveIndex] = objIndex;
		}

		currentObjectiveIndex++;

		var obj = ObjectivesManager.Objectives[objIndex];

		// The slot is used up before this check, so each rejection recurses one step further along
		// the sequence.
		if (!obj.IsReadyToPick ()  || prev == obj.index) 
		{
			obj = GetNextFromSequence (prev);
		}
		
		Objective tmp = obj.Clone ();

		// startProgress records the prototype's current raw progress, so a ContinuousObjective
		// counts from the moment it is drawn.
		ObjectiveData data = 
			new ObjectiveData () { level = objectivesLevel, startProgress = obj.GetActualProgress () };
		
		tmp.BindData(data);
		return tmp;
	}

	public void Reset () 
	{
		completedObjectivesData = new ObjectiveData[0];
		// Identity sequence 0..Count-1; filling the three slots below needs at least three
		// registered objectives and leaves currentObjectiveIndex at 3.
		objectiveSequence = new int[ObjectivesManager.Objectives.Count];

		for(int i = 0; i < objectiveSequence.Length; ++i) 
		{
			objectiveSequence[i] = i;
		}


		currentObjectiveIndex = 0;
		objectivesLevel = 1;
		currentObjectivesData = new ObjectiveData [3];

		for (int i = 0; i < currentObjectivesData.Length; ++i) 
		{
			currentObjectivesData[i] = new ObjectiveData() 
				{ index = objectiveSequence[currentObjectiveIndex++], level =  1, startProgress = 0 };
		}
	}
}
