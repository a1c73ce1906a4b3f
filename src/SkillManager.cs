using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class SkillManager : MonoBehaviour, IGameEventListener
{
	public void Init() { throw new System.NotImplementedException(); }
	public void reset() { throw new System.NotImplementedException(); }
}
