// Stand-in for Unity's Camera: draws nothing; holds its settings and maps screen, viewport and world points for a camera looking along +z (rotation is not taken into account).
using System;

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
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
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

		public void ResetAspect() { fixedAspect = null; }

		public void Render() { renderCount++; }

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		// z of a viewport or screen point is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float halfHeight = HalfHeightAt(position.z);
			float halfWidth = halfHeight * aspect;
			return new Vector3(eye.x + (position.x - 0.5f) * 2f * halfWidth, eye.y + (position.y - 0.5f) * 2f * halfHeight, eye.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float distance = position.z - eye.z;
			float halfHeight = HalfHeightAt(distance);
			float halfWidth = halfHeight * aspect;
			return new Vector3(0.5f + (position.x - eye.x) / (2f * halfWidth), 0.5f + (position.y - eye.y) / (2f * halfHeight), distance);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		// Half the visible height at a distance: orthographicSize, or by the field of view for a perspective camera.
		float HalfHeightAt(float distance)
		{
			if (orthographic)
				return orthographicSize;
			return Math.Abs(distance) * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}
	}
}
