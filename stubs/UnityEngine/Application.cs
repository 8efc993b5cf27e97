// The engine's stand-in: Application, with the data folders, quitting and the log callbacks.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static string _persistentDataPath;

		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					// Unity builds this path from the company and product names; here
					// GAME_DATA_PATH can set it, and the folder is created on first use.
					string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(path))
						path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "VehicleCombatClient");
					Directory.CreateDirectory(path);
					_persistentDataPath = path;
				}
				return _persistentDataPath;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string unityVersion { get { return "5.6.0"; } }
		public static string version { get { return "1.0"; } }
		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows())
					return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in EngineHost.behaviours.ToArray())
				if (!b.destroyed)
					b.Call("OnApplicationQuit");
			EngineHost.QuitRequested = true;
		}

		/// <summary>
		/// Only prints the address, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		internal static void Emit(string message, string stackTrace, LogType type)
		{
			TextWriter writer = type == LogType.Log || type == LogType.Warning ? Console.Out : Console.Error;
			writer.WriteLine(type == LogType.Log ? message : type + ": " + message);
			logMessageReceived?.Invoke(message, stackTrace, type);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}
}
