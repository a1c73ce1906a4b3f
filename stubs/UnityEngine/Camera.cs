// Stand-in for Unity's Camera: draws nothing; holds its settings and maps screen points to viewport points.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		float? fixedAspect;

		static Camera cachedMain;

		// The first enabled camera in the loaded scene on an object tagged "MainCamera", else the first enabled camera.
		// A tagged camera is remembered while it stays enabled and active.
		public static Camera main
		{
			get
			{
				Camera c = cachedMain;
				if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera"))
					return c;
				Camera first = null;
				foreach (Camera cam in FindObjectsOfType<Camera>())
				{
					if (!cam.enabled)
						continue;
					if (cam.gameObject.CompareTag("MainCamera"))
						return cachedMain = cam;
					if (first == null)
						first = cam;
				}
				return first;
			}
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }

		// How many times Render was called (nothing is drawn).
		public int renderCount { get; private set; }

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// Width over height of the target, unless set.
		public float aspect
		{
			get { return fixedAspect ?? (float)pixelWidth / pixelHeight; }
			set { fixedAspect = value; }
		}

		public void Render() { renderCount++; }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}
	}
}
