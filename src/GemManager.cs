/*
 * A component whose setup step, Init, does nothing at all.
 */
using UnityEngine;

public class GemManager : MonoBehaviour
{
	public void Init()
	{
	}
}
