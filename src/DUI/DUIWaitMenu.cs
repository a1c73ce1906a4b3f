using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DUI
{
	public class DUIWaitMenu : DUIPanel
	{
	}
}
