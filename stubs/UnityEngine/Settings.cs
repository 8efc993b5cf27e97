// The engine's stand-in: quality and render settings, system information, the cursor, gizmos, the network player and Ping.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class QualitySettings
	{
		static int _level = 3;

		public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int vSyncCount { get; set; } = 1;
		public static int maxQueuedFrames { get; set; } = 2;
		public static int GetQualityLevel() { return _level; }
		public static void SetQualityLevel(int index) { _level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	public static class RenderSettings
	{
		public static float ambientIntensity { get; set; } = 1f;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		/// <summary>
		/// Gives the process architecture name, where Unity gives the processor's model name.
		/// </summary>
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static int graphicsShaderLevel { get { return 50; } }
		public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
		/// <summary>
		/// Always true here; Unity answers for the running graphics device.
		/// </summary>
		public static bool SupportsTextureFormat(TextureFormat format) { return true; }
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
		/// <summary>
		/// Does nothing here, so the cursor image never changes.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
	}

	public enum CursorMode
	{
		Auto,
		ForceSoftware
	}

	public enum CursorLockMode
	{
		None,
		Locked,
		Confined
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		/// <summary>
		/// Draws nothing in this stub.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public struct NetworkPlayer
	{
		public string externalIP
		{
			get
			{
				foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
					if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
						return address.ToString();
				return IPAddress.Loopback.ToString();
			}
		}
	}

	public sealed class BitStream
	{
	}

	public sealed class Ping
	{
		readonly Task<System.Net.NetworkInformation.PingReply> _reply;

		public Ping(string address)
		{
			ip = address;
			_reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 4000);
		}

		public string ip { get; private set; }
		public bool isDone { get { return _reply.IsCompleted; } }
		public int time
		{
			get
			{
				return _reply.IsCompletedSuccessfully && _reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)_reply.Result.RoundtripTime : -1;
			}
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum GraphicsDeviceType
	{
		Direct3D11 = 2,
		Null = 4,
		OpenGLCore = 17,
		Vulkan = 21
	}
}
