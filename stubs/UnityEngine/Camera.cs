// Stand-in for UnityEngine's Camera, CameraClearFlags and Screen (no Unity here): view maths of a camera looking along +z from its position over a fixed-size screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		/// Half the view height in world units.
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		/// Viewport part of the screen (or target texture) drawn to, 0..1.
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		float aspectSet = -1f;

		/// First enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c != null && c.isActiveAndEnabled) list.Add(c);
				return list.ToArray();
			}
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		/// Width over height of the pixel rect unless set.
		public float aspect
		{
			get { return aspectSet > 0f ? aspectSet : pixelWidth / (float)Mathf.Max(1, pixelHeight); }
			set { aspectSet = value; }
		}

		// Half the view height at distance z in front of the camera.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0);
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float z = p.z - c.z, h = HalfHeight(z);
			return new Vector3((p.x - c.x) / (2f * h * aspect) + 0.5f, (p.y - c.y) / (2f * h) + 0.5f, z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			float h = HalfHeight(v.z);
			return new Vector3(c.x + (v.x - 0.5f) * 2f * h * aspect, c.y + (v.y - 0.5f) * 2f * h, c.z + v.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(p));
		}

		/// s.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(s));
		}

		public Ray ScreenPointToRay(Vector3 s)
		{
			return ViewportPointToRay(ScreenToViewportPoint(s));
		}

		/// From the near plane, along +z (through the point from the camera when perspective).
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? new Vector3(0f, 0f, 1f) : (o - transform.position).normalized);
		}
	}
}
