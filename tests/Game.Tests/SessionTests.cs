using UnityEngine;
using Xunit;

public class SessionTests
{
	// the start opens both boards; two confirms per player start the fight on the arena ground.
	[Fact]
	public void StartRunsFromBoardsToFight()
	{
		using var world = new TestWorld();
		MatchTests.StartSession();
		GameSession session = GameSession.Instance();
		Assert.True(MatchManager.GetLeftBoard().IsOpen && MatchManager.GetRightBoard().IsOpen);
		MatchTests.Press(KeyCode.J, KeyCode.Keypad1);
		MatchTests.Press(KeyCode.J, KeyCode.Keypad1);
		PlayerLoop.Frames(60);
		Assert.Equal(BattleDayCycle.DayPhase.Day, MatchManager.GetPhaseController().GetState());
		Assert.Equal(a3ftgPlayer.PlayerPhase.FirstPawnFight, session.GetPlayer(false).Phase);
		Assert.Same(MatchManager.GetFight(2), session.GetPlayer(false).FightingPawn());
		Assert.InRange(MatchManager.GetFight(0).transform.position.y, -1f, 0f);
		Assert.Equal(10000, MatchManager.GetFight(0).GetHealth());
		Assert.Empty(world.Errors);
	}

	// a player's keys move only its own board's cursor, and in the fight aim only its own fighter.
	[Fact]
	public void LocalKeysBecomeBoardAndAimInput()
	{
		using var world = new TestWorld();
		MatchTests.StartSession();
		NumberedSlot left = MatchManager.GetLeftBoard().GetSelectedButton;
		NumberedSlot right = MatchManager.GetRightBoard().GetSelectedButton;
		MatchTests.Press(KeyCode.D);
		Assert.NotSame(left, MatchManager.GetLeftBoard().GetSelectedButton);
		Assert.Same(right, MatchManager.GetRightBoard().GetSelectedButton);
		MatchTests.Press(KeyCode.J, KeyCode.Keypad1);
		MatchTests.Press(KeyCode.J, KeyCode.Keypad1);
		Input.SetKey(KeyCode.UpArrow, true);
		PlayerLoop.Frames(3);
		Assert.Equal(Vector2.up, MatchManager.GetFight(2).GetAim());
		Assert.Equal(Vector2.zero, MatchManager.GetFight(0).GetAim());
		Assert.Empty(world.Errors);
	}

	// a fighter's mark is its HUD entry: it sits under the HUD, follows the fighter, and a death
	// moment turns the HUD's entries off until it ends.
	[Fact]
	public void FightersMarkIsItsHudEntryAndFollowsIt()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		Character fighter = MatchManager.GetFight(0);
		Indicator mark = fighter.GetIndicator();
		fighter.transform.position = new Vector3(-2f, 3f, 0f);
		PlayerLoop.Frame();
		Assert.Same(HudController.GetInstance().transform, mark.transform.parent);
		Assert.Equal(fighter.transform.position + mark.offset, mark.transform.position);
		ActionRouter.DieMoment(2);
		PlayerLoop.Frames(3);
		Assert.False(mark.view.enabled);
		PlayerLoop.Frames(60);
		Assert.True(mark.view.enabled);
		Assert.Empty(world.Errors);
	}

	// The match's end: after a death moment the host sends in the second fighter; when that one dies too the
	// end screen shows and Return starts a new session.
	[Fact]
	public void FallenFighterIsReplacedThenTheEndScreenRestarts()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		for (int i = 2; i < 4; i++)
		{
			Assert.Same(MatchManager.GetFight(i), GameSession.Instance().GetPlayer(false).FightingPawn());
			MatchManager.GetFight(i).Die();
			PlayerLoop.Frames(60);
		}
		HudController hud = HudController.GetInstance();
		Assert.True(hud.endScreen.gameObject.activeSelf);
		MatchTests.Press(KeyCode.Return);
		Assert.True(MatchManager.GetLeftBoard().IsOpen && !MatchManager.AreFightsReady());
		Assert.Empty(world.Errors);
	}
}
