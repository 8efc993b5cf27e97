// The engine's stand-in: Camera with its real projection math, Light, and Screen.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineHost.LiveObjects(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).CompareTag("MainCamera"))
						return (Camera)o;
				return null;
			}
		}
		public static Camera[] allCameras { get { return Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled); } }
		/// <summary>
		/// This stub always returns main, while Unity returns the camera that is rendering right
		/// now, which is null outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }
		public RenderTexture targetTexture { get; set; }
		public float[] layerCullDistances { get; set; } = new float[32];

		/// <summary>
		/// This stub does nothing here, while Unity's Render draws the camera's view immediately.
		/// </summary>
		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformPoint(position);
			float hy = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float hx = hy * aspect;
			return new Vector3((local.x / hx + 1f) * 0.5f, (local.y / hy + 1f) * 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hy = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float hx = hy * aspect;
			return transform.TransformPoint(new Vector3((position.x * 2f - 1f) * hx, (position.y * 2f - 1f) * hy, position.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, far - near);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class RenderTexture : Texture
	{
		/// <summary>
		/// This stub drops the depth argument, while Unity keeps it as the texture's depth-buffer
		/// bits.
		/// </summary>
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static bool fullScreen { get; set; }
		/// <summary>
		/// The refresh rate is fixed at 60 here, while Unity reports the display's own rate.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		internal int refreshRate { get; set; }
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}
}
