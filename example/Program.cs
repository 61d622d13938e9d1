// The engine's part only: runs the player loop with a GameObject holding the game's start (GameSession).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		PlayerLoop.Reset();
		GameSession session = new GameObject("GameSession").AddComponent<GameSession>();
		Console.WriteLine("[example] GameSession started: " + (session != null));
		PlayerLoop.Frames(120);
		Console.WriteLine("[example] ran " + Time.frameCount + " frames, " + Time.time.ToString("0.00") + " s of game time");
		return 0;
	}
}
