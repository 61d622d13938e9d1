using UnityEngine;

/// <summary>
/// Turns local input on or off for every PlayerInput (the end screen turns it off).
/// </summary>
public static class InputManager
{
	private static bool controllersEnabled = true;

	public static bool AreControllersEnabled()
	{
		return InputManager.controllersEnabled;
	}

	public static void SetControllersEnabled(bool enabled)
	{
		InputManager.controllersEnabled = enabled;
	}
}

/// <summary>
/// One local player's keys. "First" is the horizontal axis (negative = left), "Second" the
/// vertical one (positive = up); primary confirms/fires, secondary cancels/reloads.
/// </summary>
public class PlayerInput
{
	public class Bindings
	{
		public KeyCode Left;

		public KeyCode Right;

		public KeyCode Up;

		public KeyCode Down;

		public KeyCode Primary;

		public KeyCode Secondary;

		public KeyCode Interact;

		public KeyCode Special;
	}

	private readonly int playerId;

	private readonly Bindings keys;

	public PlayerInput(int playerId, Bindings keys)
	{
		this.playerId = playerId;
		this.keys = keys;
	}

	/// <summary>
	/// Player 0: WASD, J (confirm/fire), K (cancel/reload), L (interact), U (special).
	/// Player 1: arrow keys, keypad 1, 2, 3, 4.
	/// </summary>
	public static PlayerInput CreateDefault(int playerId)
	{
		Bindings keys = new Bindings();
		if (playerId == 0)
		{
			keys.Left = KeyCode.A;
			keys.Right = KeyCode.D;
			keys.Up = KeyCode.W;
			keys.Down = KeyCode.S;
			keys.Primary = KeyCode.J;
			keys.Secondary = KeyCode.K;
			keys.Interact = KeyCode.L;
			keys.Special = KeyCode.U;
		}
		else
		{
			keys.Left = KeyCode.LeftArrow;
			keys.Right = KeyCode.RightArrow;
			keys.Up = KeyCode.UpArrow;
			keys.Down = KeyCode.DownArrow;
			keys.Primary = KeyCode.Keypad1;
			keys.Secondary = KeyCode.Keypad2;
			keys.Interact = KeyCode.Keypad3;
			keys.Special = KeyCode.Keypad4;
		}
		return new PlayerInput(playerId, keys);
	}

	public int GetPlayerId()
	{
		return this.playerId;
	}

	private bool Pressed(KeyCode key)
	{
		return InputManager.AreControllersEnabled() && Input.GetKeyDown(key);
	}

	private bool Held(KeyCode key)
	{
		return InputManager.AreControllersEnabled() && Input.GetKey(key);
	}

	public bool IsFirstNegativeDown()
	{
		return this.Pressed(this.keys.Left);
	}

	public bool IsFirstPositiveDown()
	{
		return this.Pressed(this.keys.Right);
	}

	public bool IsSecondPositiveDown()
	{
		return this.Pressed(this.keys.Up);
	}

	public bool IsSecondNegativeDown()
	{
		return this.Pressed(this.keys.Down);
	}

	public bool IsPrimaryDown()
	{
		return this.Pressed(this.keys.Primary);
	}

	public bool IsSecondaryDown()
	{
		return this.Pressed(this.keys.Secondary);
	}

	/// <summary>
	/// Held direction keys as an aim vector (zero when none is held).
	/// </summary>
	public Vector2 GetAim()
	{
		float x = (this.Held(this.keys.Right) ? 1f : 0f) - (this.Held(this.keys.Left) ? 1f : 0f);
		float y = (this.Held(this.keys.Up) ? 1f : 0f) - (this.Held(this.keys.Down) ? 1f : 0f);
		return new Vector2(x, y).normalized;
	}

	public bool IsFireHeld()
	{
		return this.Held(this.keys.Primary);
	}

	public bool IsReloadDown()
	{
		return this.Pressed(this.keys.Secondary);
	}

	public bool IsInteractDown()
	{
		return this.Pressed(this.keys.Interact);
	}

	public bool IsSpecialDown()
	{
		return this.Pressed(this.keys.Special);
	}
}
