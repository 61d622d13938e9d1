using UnityEngine;
using Xunit;

public class SessionTests
{
	private static GameSession StartLocal()
	{
		LobbyClient.Leave();
		GameSession session = new GameObject("Session").AddComponent<GameSession>();
		PlayerLoop.Frames(3);
		return session;
	}

	private static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
		{
			Input.SetKey(key, true);
		}
		PlayerLoop.Frame();
		foreach (KeyCode key in keys)
		{
			Input.SetKey(key, false);
		}
		PlayerLoop.Frames(3);
	}

	// J37: the start opens both boards; two confirms per player start the fight on the arena ground.
	[Fact]
	public void StartRunsFromBoardsToFight()
	{
		using var world = new TestWorld();
		GameSession session = SessionTests.StartLocal();
		Assert.True(MatchManager.GetLeftBoard().IsOpen && MatchManager.GetRightBoard().IsOpen);
		Press(KeyCode.J, KeyCode.Keypad1);
		Press(KeyCode.J, KeyCode.Keypad1);
		PlayerLoop.Frames(60);
		Assert.Equal(BattleDayCycle.a.Day, MatchManager.GetPhaseController().GetState());
		Assert.Equal(a3ftgPlayer.PlayerPhase.FirstPawnFight, session.GetPlayer(false).Phase);
		Assert.Same(MatchManager.GetFight(2), session.GetPlayer(false).dy());
		Assert.InRange(MatchManager.GetFight(0).transform.position.y, -1f, 0f);
		Assert.Equal(10000, MatchManager.GetFight(0).GetHealth());
		Assert.Empty(world.Errors);
	}

	// J45: a player's keys move only its own board's cursor, and in the fight aim only its own fighter.
	[Fact]
	public void LocalKeysBecomeBoardAndAimInput()
	{
		using var world = new TestWorld();
		SessionTests.StartLocal();
		NumberedSlot left = MatchManager.GetLeftBoard().GetSelectedButton;
		NumberedSlot right = MatchManager.GetRightBoard().GetSelectedButton;
		Press(KeyCode.D);
		Assert.NotSame(left, MatchManager.GetLeftBoard().GetSelectedButton);
		Assert.Same(right, MatchManager.GetRightBoard().GetSelectedButton);
		Press(KeyCode.J, KeyCode.Keypad1);
		Press(KeyCode.J, KeyCode.Keypad1);
		Input.SetKey(KeyCode.UpArrow, true);
		PlayerLoop.Frames(3);
		Assert.Equal(Vector2.up, MatchManager.GetFight(2).GetAim());
		Assert.Equal(Vector2.zero, MatchManager.GetFight(0).GetAim());
		Assert.Empty(world.Errors);
	}
}
