// Stand-in for the Unity engine's Input and KeyCode, written from the game's calls (keys and buttons are set by the host).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<string> buttons = new HashSet<string>();

		// Host side: a key press shows in GetKeyDown during the next frame only.
		public static void SetKey(KeyCode key, bool down)
		{
			if (!down)
			{
				Input.keys.Remove(key);
			}
			else if (Input.keys.Add(key))
			{
				Input.keysDown.Add(key);
			}
		}

		public static void SetButton(string name, bool down)
		{
			if (down)
			{
				Input.buttons.Add(name);
			}
			else
			{
				Input.buttons.Remove(name);
			}
		}

		public static bool GetKey(KeyCode key) => Input.keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Input.keysDown.Contains(key);
		public static bool GetButton(string buttonName) => Input.buttons.Contains(buttonName);

		internal static void EndFrame()
		{
			Input.keysDown.Clear();
		}

		internal static void ResetState()
		{
			Input.EndFrame();
			Input.keys.Clear();
			Input.buttons.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Space = 32,
		A = 97,
		D = 100,
		J = 106,
		K = 107,
		L = 108,
		S = 115,
		U = 117,
		W = 119,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282
	}
}
