using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DUI;

public class Controller : MonoBehaviour
{
	public Rigidbody2D body { get { throw new System.NotImplementedException(); } }
	public TrailRenderer trail { get { throw new System.NotImplementedException(); } }
	public bool speedUpEnabled { get { throw new System.NotImplementedException(); } }
	public bool shieldEnabled { get { throw new System.NotImplementedException(); } set { throw new System.NotImplementedException(); } }
	public bool isSlowingDown { get { throw new System.NotImplementedException(); } }
	public bool isSteering { get { throw new System.NotImplementedException(); } }
	public float orbitRadius { get { throw new System.NotImplementedException(); } }
	public void reset() { throw new System.NotImplementedException(); }
	public void DampTorque(float force) { throw new System.NotImplementedException(); }
	public void NormalizeTorqueDamp() { throw new System.NotImplementedException(); }
	public void ResetMaxSpeed() { throw new System.NotImplementedException(); }
	public void HalfMaxSpeed() { throw new System.NotImplementedException(); }
	public void SetCurrentForceToZero() { throw new System.NotImplementedException(); }
	public void RestoreMass() { throw new System.NotImplementedException(); }
	public void SpeedUp(float duration, float speed, CoroutineAction onComplete) { throw new System.NotImplementedException(); }
}
