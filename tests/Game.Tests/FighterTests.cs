using System.Linq;
using UnityEngine;
using Xunit;

// A local match as the players start it: GameSession opens the boards, each player picks two
// fighters with its keys (the first of the given kind), and each step is the host's own turn
// (GameSession and MomentDriver) with the game's gravity. Player 0 fights on the left.
internal sealed class Arena : System.IDisposable
{
	public readonly TestWorld World = new TestWorld();

	public Arena(int leftKind = 0, int rightKind = 2)
	{
		MatchTests.StartSession();
		Arena.Pick(MatchManager.GetLeftBoard(), leftKind, KeyCode.W, KeyCode.S, KeyCode.A, KeyCode.D, KeyCode.J);
		Arena.Pick(MatchManager.GetRightBoard(), rightKind, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Keypad1);
		PlayerLoop.Frames(2);
	}

	private static void Pick(PlayerSelectPanel board, int kind, KeyCode up, KeyCode down, KeyCode left, KeyCode right, KeyCode confirm)
	{
		int slot;
		while ((slot = board.GetSelectedButton.GetSlotIndex()) != kind)
		{
			MatchTests.Press(slot / 3 < kind / 3 ? down : slot / 3 > kind / 3 ? up : slot < kind ? right : left);
		}
		MatchTests.Press(confirm);
		MatchTests.Press(confirm);
	}

	public Character Left => MatchManager.GetFight(0);

	public Character Right => MatchManager.GetFight(2);

	public void Step(int steps)
	{
		PlayerLoop.Frames(steps);
	}

	// Puts a fighter somewhere as if it had been standing there (its sampled movement too).
	public void Place(Character fighter, Vector3 position)
	{
		fighter.transform.position = position;
		fighter.Movement.Reset(position);
	}

	// Steps until the camera moment playing has ended.
	public void StepThroughMoment()
	{
		while (BehaviorController.Instance().IsPlaying())
		{
			this.Step(1);
		}
	}

	// Holds (or lets go of) keys of the players.
	public void Hold(bool down, params KeyCode[] keys)
	{
		System.Array.ForEach(keys, k => Input.SetKey(k, down));
	}

	// Player 0 holds keys (aim, fire) and presses its special key (U); the host uses it a step later.
	public void Special(params KeyCode[] held)
	{
		this.Hold(true, held);
		this.Hold(true, KeyCode.U);
		this.Step(1);
		this.Hold(false, KeyCode.U);
		this.Step(1);
	}

	public void Dispose()
	{
		InputDispatcher.ResetInstance();
		this.World.Dispose();
	}
}

// Something in the arena that hurts the fighter it touches, as weapons and entities do: in the
// physics step of the host's turn.
internal sealed class Hurter : MonoBehaviour
{
	private Character target;

	private HurtType kind;

	private int amount;

	public static void At(Character target, HurtType kind, int amount)
	{
		GameObject go = new GameObject("Hurter");
		go.transform.position = target.transform.position;
		go.AddComponent<CircleCollider2D>().isTrigger = true;
		Hurter hurter = go.AddComponent<Hurter>();
		hurter.target = target;
		hurter.kind = kind;
		hurter.amount = amount;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.attachedRigidbody && other.attachedRigidbody.gameObject == this.target.gameObject)
		{
			this.target.ApplyHit(this.kind, this.amount, other.transform.position, Vector2.up);
			Object.Destroy(base.gameObject);
		}
	}
}

public class FighterTests
{
	[Fact]
	public void HurtsHealsStaminaCoinsAndDeath()
	{
		using Arena arena = new Arena();
		Character fighter = arena.Right;
		Hurter.At(fighter, HurtType.SmallHurt, 3000);
		Hurter.At(fighter, HurtType.Heal, 1000);
		Hurter.At(fighter, HurtType.StReduction, 400);
		Hurter.At(fighter, HurtType.TongQianChange, 3);
		arena.Step(1);
		Assert.Equal(10000 - 3000 + 1000, fighter.GetHealth());
		Assert.Equal(10000 - 400, fighter.GetEnergy());
		Assert.Equal(3, fighter.GetCoins());
		Hurter.At(fighter, HurtType.Heal, 99999);
		arena.Step(1);
		Assert.Equal(fighter.GetStats().MaxHealth, fighter.GetHealth());
		Hurter.At(fighter, HurtType.OtherBigHurt, 20000);
		arena.Step(3);
		Assert.True(fighter.IsDead());
		Assert.Equal(3, fighter.GetEntityManager().GetEntities().Values.OfType<Inventory>().Count());
		Assert.False(fighter.HeadPart.gameObject.activeSelf);
		Assert.Empty(arena.World.Errors);
	}

	// Both fighters in the arena fall in the same step: both die (one moment a step, so the second a
	// step later), both players send in their second fighter, and after the second double knockout
	// the end screen shows both dead.
	[Fact]
	public void DoubleKnockoutKillsBothBeforeTheEndScreen()
	{
		using Arena arena = new Arena();
		GameSession session = GameSession.Instance();
		for (int round = 0; round < 2; round++)
		{
			Character left = session.GetPlayer(true).FightingPawn();
			Character right = session.GetPlayer(false).FightingPawn();
			Hurter.At(left, HurtType.SmallHurt, 20000);
			Hurter.At(right, HurtType.SmallHurt, 20000);
			arena.Step(3);
			Assert.True(left.IsDead() && right.IsDead());
			arena.Step(120);
		}
		Assert.True(HudController.GetInstance().endScreen.gameObject.activeSelf);
		Assert.Empty(arena.World.Errors);
	}
}
