// Stand-in for UnityEngine's Application (the engine is not rebuilt): a desktop player; Quit raises Engine.QuitRequested.
using System;
using System.IO;

namespace UnityEngine {
	/// <summary>
	/// Platform always reports LinuxPlayer, whatever the host. PersistentDataPath has a setter,
	/// which Unity's does not.
	/// </summary>
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, PS3, XBOX360, Android, NaCl, LinuxPlayer, FlashPlayer }

	public static class Application {
		static string persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".garden-guide");

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(persistent);
				return persistent;
			}
			set { persistent = value; }
		}

		public static void Quit() {
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}
}
