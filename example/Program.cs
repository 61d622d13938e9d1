// The engine's part only: runs the player loop with a GameObject holding the game's start (GameSession),
// presses the keys of the two local players and prints what the game shows.
using System;
using UnityEngine;

public static class Program
{
	static readonly int[] health = new int[4];

	static string cycle = "", phases = "";

	static bool picked, moment;

	static void Say(string text)
	{
		Console.WriteLine("[example] frame " + Time.frameCount + ": " + text);
	}

	// One frame, then what changed on screen.
	static void Step(int frames)
	{
		for (int n = 0; n < frames; n++)
		{
			PlayerLoop.Frame();
			GameSession session = GameSession.Instance();
			if (!MatchManager.AreFightsReady())
			{
				picked = false;
				continue;
			}
			for (int i = 0; i < 4; i++)
			{
				Character c = MatchManager.GetFight(i);
				if (!picked)
				{
					Say("pick: player " + (i / 2) + " fighter " + (i % 2 + 1) + " is " + c.name);
					health[i] = c.GetHealth();
				}
				// Small continuous hits are summed up to 500.
				if (health[i] - c.GetHealth() >= 500 || (c.GetHealth() == 0 && health[i] > 0))
				{
					Say("hit: " + c.name + " " + (c.GetHealth() - health[i]) + " -> health " + c.GetHealth());
					health[i] = c.GetHealth();
				}
			}
			picked = true;
			string state = MatchManager.GetPhaseController() ? MatchManager.GetPhaseController().GetState().ToString() : "";
			if (state != cycle)
			{
				Say("day/night cycle: " + (cycle = state));
			}
			string p = session.GetPlayer(true).Phase + " / " + session.GetPlayer(false).Phase;
			if (p != phases)
			{
				Say("player phases: " + (phases = p));
			}
			BehaviorController bc = BehaviorController.Instance();
			if (bc && bc.IsPlaying() != moment && (moment = bc.IsPlaying()))
			{
				Say("moment on " + bc.Target.name);
			}
		}
	}

	// A player presses its special key for one frame: with the stick up (instead of at the other) the
	// ultimate.
	static void Special(KeyCode aim, KeyCode up, KeyCode special, bool ult)
	{
		Input.SetKey(aim, !ult);
		Input.SetKey(up, ult);
		Input.SetKey(special, true);
		Step(1);
		Input.SetKey(special, false);
		Input.SetKey(up, false);
		Input.SetKey(aim, true);
	}

	static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
		{
			Input.SetKey(key, true);
		}
		Step(1);
		foreach (KeyCode key in keys)
		{
			Input.SetKey(key, false);
		}
		Step(4);
	}

	public static int Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "pool")
		{
			return PoolExample.Run();
		}
		PlayerLoop.Reset();
		new GameObject("GameSession").AddComponent<GameSession>();
		Step(3);
		Say("boards open: " + MatchManager.GetLeftBoard().IsOpen + " / " + MatchManager.GetRightBoard().IsOpen);
		// Player 0 (WASD, J) and player 1 (arrows, keypad 1) each move the cursor to slot 4 and confirm
		// two fighters (the cursor then stands on slot 5).
		Press(KeyCode.D, KeyCode.RightArrow);
		Press(KeyCode.S);
		Press(KeyCode.J, KeyCode.Keypad1);
		Press(KeyCode.J, KeyCode.Keypad1);
		// The fight: both aim at the other and hold fire; every 5 s they press their special key, every
		// other time with the stick up (the ultimate); the frames run without pause until the end screen.
		Input.SetKey(KeyCode.D, true);
		Input.SetKey(KeyCode.J, true);
		Input.SetKey(KeyCode.LeftArrow, true);
		Input.SetKey(KeyCode.Keypad1, true);
		DateTime started = DateTime.Now;
		for (int frame = 1; Time.frameCount < 60000 && !HudController.GetInstance().endScreen.gameObject.activeSelf; frame++)
		{
			if (frame % 300 == 0)
			{
				Special(KeyCode.D, KeyCode.W, KeyCode.U, frame % 600 == 0);
				Special(KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.Keypad4, frame % 600 == 0);
			}
			Step(1);
		}
		Say("ran the fight in " + (DateTime.Now - started).TotalSeconds.ToString("0") + " s");
		foreach (KeyCode key in new[] { KeyCode.D, KeyCode.J, KeyCode.LeftArrow, KeyCode.Keypad1 })
		{
			Input.SetKey(key, false);
		}
		HudController hud = HudController.GetInstance();
		Character left, right;
		MatchManager.GetActiveFights(out left, out right);
		Say("end screen shown: " + hud.endScreen.gameObject.activeSelf + ", fighters left: player " + (GameSession.Instance().GetPlayer(true).HasLost() ? 1 : 0) + "; in the arena: " + left.name + (left.IsDead() ? " dead, " : " standing, ") + right.name + (right.IsDead() ? " dead" : " standing"));
		Press(KeyCode.Return);
		Say("after Return: end screen shown: " + hud.endScreen.gameObject.activeSelf + ", boards open: " + MatchManager.GetLeftBoard().IsOpen + " / " + MatchManager.GetRightBoard().IsOpen);
		return 0;
	}
}
