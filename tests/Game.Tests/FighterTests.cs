using System.Linq;
using UnityEngine;
using Xunit;

// Four fighters made as the match makes them (fighter kinds of 0 and 2 given) (fighters 0 and 2 in the arena), stepped as the host steps them.
internal sealed class Arena : System.IDisposable
{
	public readonly TestWorld World = new TestWorld();

	public Arena(int leftKind = 0, int rightKind = 2)
	{
		MatchManager.CreateInstance();
		// The session's HUD, which the fighters' marks join.
		typeof(GameSession).GetMethod("CreateHud", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { null });
		FightsMessage message = new FightsMessage();
		message.LeftFirst = new Character.CreateData(0, leftKind, true);
		message.LeftSecond = new Character.CreateData(1, 1, true);
		message.RightFirst = new Character.CreateData(2, rightKind, false);
		message.RightSecond = new Character.CreateData(3, 3, true);
		MatchManager.Instance().OnFightsCreated(message);
		Physics2D.gravity = Vector2.zero;
		for (int i = 0; i < 4; i++)
		{
			MatchManager.GetFight(i).SetFighting(i % 2 == 0);
		}
		this.Left.transform.position = new Vector3(-4f, 0f);
		this.Right.transform.position = new Vector3(4f, 0f);
		this.Step(1);
	}

	public Character Left => MatchManager.GetFight(0);

	public Character Right => MatchManager.GetFight(2);

	// MomentDriver.RunFullSimulatedMoment without the network.
	public void Step(int steps)
	{
		for (int s = 0; s < steps; s++)
		{
			InputDispatcher.jm().jo(false);
			for (int i = 0; i < 4; i++)
			{
				MatchManager.GetFight(i).qy();
			}
			Physics2D.Simulate(EffectCategory.bma() * 0.975f);
			for (int i = 0; i < 4; i++)
			{
				MatchManager.GetFight(i).qz();
			}
			MomentDispatcher.ProcessMoments(InputDispatcher.jm().jq(), InputDispatcher.jm().jp());
			InputDispatcher.jm().jo(true);
			InputDispatcher.jm().js();
			PlayerLoop.Frame();
		}
	}

	public void Dispose()
	{
		InputDispatcher.ResetInstance();
		this.World.Dispose();
	}
}

public class FighterTests
{
	[Fact]
	public void J6_HurtsHealsStaminaCoinsAndDeath()
	{
		using Arena arena = new Arena();
		Character fighter = arena.Right;
		InputDispatcher.jm().jo(false);
		fighter.sq(HurtType.SmallHurt, 3000, Vector2.zero, Vector2.up);
		fighter.sq(HurtType.Heal, 1000, Vector2.zero, Vector2.zero);
		fighter.sq(HurtType.StReduction, 400, Vector2.zero, Vector2.zero);
		fighter.sq(HurtType.TongQianChange, 3, Vector2.zero, Vector2.zero);
		arena.Step(1);
		Assert.Equal(10000 - 3000 + 1000, fighter.GetHealth());
		Assert.Equal(10000 - 400, fighter.GetEnergy());
		Assert.Equal(3, fighter.GetCoins());
		InputDispatcher.jm().jo(false);
		fighter.sq(HurtType.Heal, 99999, Vector2.zero, Vector2.zero);
		arena.Step(1);
		Assert.Equal(fighter.oy().rl, fighter.GetHealth());
		InputDispatcher.jm().jo(false);
		fighter.sq(HurtType.OtherBigHurt, 20000, Vector2.zero, Vector2.up);
		arena.Step(3);
		Assert.True(fighter.pj());
		Assert.Equal(3, fighter.pb().vm().Values.OfType<Inventory>().Count());
		Assert.False(fighter.agr.gameObject.activeSelf);
		Assert.Empty(arena.World.Errors);
	}

	[Fact]
	public void ReplayedHurtsAreNotRecordedAndHealthAtZeroIsDeath()
	{
		using Arena arena = new Arena();
		InputDispatcher.jm().jo(false);
		Character.agg = true;
		arena.Right.sq(HurtType.SmallHurt, 10000, Vector2.zero, Vector2.up);
		Character.agg = false;
		Assert.Empty(InputDispatcher.jm().jp());
		arena.Right.sq(HurtType.SmallHurt, 10000, Vector2.zero, Vector2.up);
		arena.Step(1);
		Assert.True(arena.Right.pj());
		Assert.False(arena.Left.pj());
	}
}
