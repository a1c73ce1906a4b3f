/*
 * An obstacle that explodes once when hit hard enough, knocking the player down and away while its
 * sprite fades out and grows, and that sets the player on fire on weaker hits too. reset and
 * OnPositionChanged undo the explosion so a recycled instance comes back whole.
 */
using UnityEngine;
using System.Collections;

public class ExplosiveObstacle : Obstacle {

	public float explosionForce = 500;
	bool exploded;
	ParticleSystem particle;
	SpriteRenderer rend;
	public AudioClip[] explosionSound;
	Rigidbody2D[] derbis;
	Vector3 scale;

	public override void Init () {
		base.Init ();
		particle = GetComponentInChildren<ParticleSystem> (true);
		rend = GetComponent<SpriteRenderer> ();
		scale = cachedTransform.localScale;
	}

	public override void Hit (Vector2 normal, Vector2 contactPoint, float magnitude) {
		base.Hit (normal, contactPoint, magnitude);
		Explode (magnitude);
	}

	public override void reset () {
		base.reset ();
		StopAllCoroutines ();
		rend.color = Color.white;
		_collider2d.enabled = true;
		rend.color = Color.white;
		cachedTransform.localScale = scale;
		exploded = false;
		collider2d.enabled = true;
	}

	IEnumerator exploder () {
		Color c = rend.color;
		// Saves the starting scale for later restore; alpha drops 5 per second, so an opaque
		// sprite fades in about 0.2 seconds while its scale eases toward three times its start.
		scale = cachedTransform.localScale;
		Vector3 s = cachedTransform.localScale * 3;
		while (c.a > 0) {
			c.a -= Time.deltaTime * 5;
			cachedTransform.localScale = Vector3.Lerp(cachedTransform.localScale, s, Time.deltaTime * 3);
			rend.color = c;
			yield return null;
		}
	}

	public override void OnPositionChanged () {
		base.OnPositionChanged ();

		if (exploded) {
			StopAllCoroutines ();
			collider2d.enabled = true;
			exploded = false;
			rend.color = Color.white;
			cachedTransform.localScale = scale;
		}
	}

	public void Explode (float magnitude) {
		if (exploded || Game.Player.knockedDown) {
			return;
		}
		
		if (magnitude > 150) {
			exploded = true;
			Vector3 playerPosition = Game.Player.position3;
			collider2d.enabled = false;

			Game.Player.KnockDown (1.5f);

			Game.Player.controller.body.velocity = Vector2.zero;
			// Velocity is cleared first so the push alone sets motion; the force points from the
			// obstacle toward the player, driving the player away.
			Game.Player.controller.body.AddForce ((cachedTransform.localPosition - playerPosition).normalized * -explosionForce);
			Game.Player.ForceDamage (2);
			particle.Play (true);

			StartCoroutine (exploder ());

			Game.SoundManager.Play (explosionSound.Random ());
		}

		// Runs for any hit past the early return, exploding or not; magnitude 100 gives
		// PutOnFire(0.5).
		if (!Game.Player.isOnFire) {
			Game.Player.PutOnFire (magnitude / 200);
		}
	}
}
