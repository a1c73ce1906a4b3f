/*
 * Renders this camera, showing the assembled player and the gem count, into a fixed-size texture
 * and hands it to a callback; pressing S saves it as a PNG. The capture waits for end of frame,
 * reads the camera's target texture, then deactivates the player and this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System;

public class ScreenshotTaker : MonoBehaviour {

	public int resWidth = 2550; 
	public int resHeight = 3300;
	public Vector3 offset = new Vector3(2.5f, .25f, -50f);
	Text gemCount;

	Camera cam;
	Texture2D screenShot;


	void Awake()
	{
		gemCount = GetComponentInChildren<Text>();
		cam = GetComponent<Camera>();
		// One texture is reused, so every callback receives the same object, overwritten by the
		// next capture.
		screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
	}
	
	public void TakeScreen(Action<Texture2D> callback)
	{
		// The object must be active before StartCoroutine will run the coroutine.
		gameObject.SetActive(true);
		StartCoroutine(SaveScreen(callback));
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.S)) {
			StartCoroutine (SaveScreen (
				(t) => {
					File.WriteAllBytes(Application.dataPath + "/t.png", t.EncodeToPNG());
			}));
		}
	}
	
	IEnumerator SaveScreen (Action<Texture2D> sendTexture) {
		Game.Player.Assemble ();
		Game.Player.gameObject.SetActive(true);

		transform.position = offset;
		gemCount.text = Game.playerStats.gems.ToString ("N0", UIManager.SPACE_FORMAT_INFO);

		yield return new WaitForEndOfFrame();
		RenderTexture rt = cam.targetTexture;
		cam.Render();
		RenderTexture.active = rt;
		// ReadPixels copies from RenderTexture.active, which is why the active texture is set just
		// before it.
		screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
		screenShot.Apply();

		gameObject.SetActive(false);
		sendTexture(screenShot);

		Game.Player.gameObject.SetActive(false);
	}
} 
