using System;
using System.Collections.Generic;
using UnityEngine;

// Resets the engine stand-in (and leaves the lobby a front end joined) and collects what the game logs as errors and exceptions.
public sealed class TestWorld : IDisposable
{
	public readonly List<string> Errors = new List<string>();

	public readonly List<string> Logs = new List<string>();

	public TestWorld()
	{
		PlayerLoop.Reset();
		LobbyClient.Leave();
		Debug.Logged += this.OnLogged;
	}

	private void OnLogged(LogType type, string message)
	{
		if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
		{
			this.Errors.Add(message);
		}
		else
		{
			this.Logs.Add(message);
		}
	}

	public void Dispose()
	{
		Debug.Logged -= this.OnLogged;
	}
}
