using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;
using HitType = ActionBase4.ActionKind;

// What a host sends makes its client show what the host shows. The host (the local user, in its own
// Steam lobby) plays a remote client and keeps what it sends it; then the local user joins a remote
// host's lobby as the client and gets those packets, one host frame's worth per frame, as NetworkDriver
// receives them. Both sides take the same look at each fight frame when it is shown.
public class ClientTests
{
	private sealed class Look : MonoBehaviour
	{
		public Func<float[]> Take;

		public readonly List<float[]> Seen = new List<float[]>();

		private void LateUpdate() => this.Seen.Add(this.Take());
	}

	// Both boards pick twice (the host's J, the client's confirm); then `frames` fight frames, each after play(frame, client) on the host.
	private static (List<float[]> host, List<float[]> client) Play(int frames, Action<int, CSteamID> play, Func<float[]> take)
	{
		List<List<byte[]>> sent = new List<List<byte[]>>();
		Look Watch()
		{
			Look look = new GameObject("Look").AddComponent<Look>();
			look.Take = take;
			return look;
		}
		Look hostLook, clientLook = null;
		using (TestWorld world = new TestWorld())
		{
			CSteamID client = SteamStandIn.AddUser("Client");
			MatchTests.EnterLobby(world, client, true);
			new GameObject("GameSession").AddComponent<GameSession>();
			for (int i = 0; i < 10 || !MatchManager.AreFightsReady(); i++)
			{
				Input.SetKey(KeyCode.J, i % 5 == 0);
				MatchTests.FromPeer(client, new ButtonMessage { Confirm = i % 5 == 0 });
				PlayerLoop.Frame();
				sent.Add(SteamStandIn.TakeSent(client).Select(p => p.Data).ToList());
			}
			Input.SetKey(KeyCode.J, false);
			hostLook = Watch();
			for (int f = 0; f < frames; f++)
			{
				play(f, client);
				PlayerLoop.Frame();
				sent.Add(SteamStandIn.TakeSent(client).Select(p => p.Data).ToList());
			}
			Assert.Empty(world.Errors);
		}
		using (TestWorld world = new TestWorld())
		{
			CSteamID host = SteamStandIn.AddUser("Host");
			MatchTests.EnterLobby(world, host, false);
			new GameObject("GameSession").AddComponent<GameSession>();
			for (int i = 0; i < sent.Count; i++)
			{
				if (i == sent.Count - frames)
				{
					clientLook = Watch();
				}
				sent[i].ForEach(data => SteamStandIn.RemoteSend(host, SteamStandIn.LocalUser, data, 0));
				PlayerLoop.Frame();
			}
			// no error either for the host's first packets (no lobby chat error for a new peer)
			Assert.Empty(world.Errors);
			return (hostLook.Seen, clientLook.Seen);
		}
	}

	// Every frame looks the same on both sides, up to the rounding of the wire.
	private static void Same(List<float[]> host, List<float[]> client)
	{
		for (int f = 0; f < host.Count; f++)
		{
			Assert.True(host[f].Length == client[f].Length && host[f].Zip(client[f], (h, c) => Mathf.Abs(h - c) < 0.05f).All(near => near), "frame " + f + ": host " + string.Join(" ", host[f]) + ", client " + string.Join(" ", client[f]));
		}
	}

	private static void Kill(Character fighter)
	{
		fighter.ApplyStatus(HitType.Damage, 1f, new ContinuousHurtAction.HurtData { HurtAmount = 20000 });
	}

	[Fact]
	public void PushedFighterMovesWithTheHostsVelocity()
	{
		var (host, client) = Play(6, (f, c) =>
		{
			if (f == 2)
			{
				MatchManager.GetFight(2).ApplyStatus(HitType.Hitback, 0.5f, new VelocityPushAction.KnockbackInfo { velocity = new Vector2(6.37f, 6.37f) });
			}
		}, () => new[] { MatchManager.GetFight(2).Body().velocity.x, MatchManager.GetFight(2).Body().velocity.y });
		Assert.Equal(6.37f, host[2][0], 2);
		Same(host, client);
	}

	// The death comes once the client's snapshots run a frame behind its events.
	[Fact]
	public void DeadFighterDropsItsHatHeadAndBody()
	{
		string[] parts = { "Hat(Clone)", "Head(Clone)", "Body(Clone)" };
		var (host, client) = Play(24, (f, c) =>
		{
			if (f == 18)
			{
				ClientTests.Kill(MatchManager.GetFight(0));
			}
		}, () => MatchManager.GetFight(0).GetEntityManager().GetEntities().Values.SelectMany(e => e.GetComponentsInChildren<Transform>()).Select(t => (float)Array.IndexOf(parts, t.name)).Where(i => i >= 0).ToArray());
		Assert.Equal(new[] { 0f, 1f, 2f }, host.Last());
		Assert.Equal(host.Last(), client.Last());
	}

	// The host's fighter dies while GuanDaoAdvance and the sword ring run: the client's snapshot from before
	// the death (a frame behind its events) starts neither again.
	[Fact]
	public void DeadFighterGetsNoActionBackFromAnOlderSnapshot()
	{
		var (host, client) = Play(24, (f, c) =>
		{
			if (f == 12)
			{
				MatchManager.GetFight(0).ApplyStatus(HitType.GuanDaoAdvance, 10f, new SweepDamageAction.SweepData());
				MatchManager.GetFight(0).ApplyStatus(HitType.Jian, 10f);
			}
			if (f == 18)
			{
				ClientTests.Kill(MatchManager.GetFight(0));
			}
		}, () => new float[] { MatchManager.GetFight(0).IsDead() ? 1f : 0f, (MatchManager.GetFight(0).HasEffect(HitType.GuanDaoAdvance) || MatchManager.GetFight(0).HasEffect(HitType.Jian) ? 1f : 0f), UnityEngine.Object.FindObjectsOfType<QuestLog>().Length });
		Assert.Equal(new[] { 1f, 0f, 0f }, host.Last());
		Same(host, client);
	}

	[Fact]
	public void SwordRingTurnsOnTheClient()
	{
		var (host, client) = Play(8, (f, c) =>
		{
			if (f == 1)
			{
				MatchManager.GetFight(0).ApplyStatus(HitType.Jian, 10f);
			}
		}, () => MatchManager.GetFight(0).GetEffect(HitType.Jian) is SwordRingAction ring ? ring.Slots().Select(s => s.position - MatchManager.GetFight(0).transform.position).SelectMany(p => new[] { p.x, p.y }).ToArray() : new float[0]);
		// the host's ring is there and has turned round its fighter
		Assert.Equal(2 * SwordRingAction.SlotCount, host.Last().Length);
		Assert.NotEqual(host.First(look => look.Length > 0), host.Last());
		Same(host, client);
	}

	// An arrow hits the client's fighter on the step after its launch: on the client the hit comes before the
	// snapshot that launches the arrow, and shows once the arrow is there.
	[Fact]
	public void ArrowHitBeforeItsLaunchShowsOnTheClient()
	{
		var (host, client) = Play(30, (f, c) =>
		{
			if (f == 20)
			{
				Vector3 target = MatchManager.GetFight(2).transform.position;
				MatchManager.GetFight(0).Launch(LaunchType.Arrow, target + new Vector3(-1.3f, 0f), 0f, new ActorState.ProjectileInitState { Velocity = new Vector2(30f, 0f), PowerLevel = 1f });
			}
		}, () => new float[] { UnityEngine.Object.FindObjectsOfType<ActorState>().Length, UnityEngine.Object.FindObjectsOfType<HitEffect>().Count(e => e.name == "MHR0YWNoQXJyb3c=") });
		Assert.Equal(1f, host.Last()[1]);
		Assert.Equal(host.Last(), client.Last());
	}

	// The client's fighter aims low to the left and shoots; the arrow sticks in the ground.
	[Fact]
	public void StuckArrowShowsOnTheClient()
	{
		var (host, client) = Play(35, (f, c) =>
		{
			MatchTests.FromPeer(c, new EntityMessage { FighterId = 2, Aim = new Vector2(-1f, -0.2f) });
			if (f == 10)
			{
				MatchManager.GetFight(2).ApplyStatus(HitType.ChargeShot, 10f);
			}
		}, () => new float[] { UnityEngine.Object.FindObjectsOfType<HitEffect>().Count(e => e.name == "MHR0YWNoQXJyb3c=") });
		Assert.Equal(new[] { 1f }, host.Last());
		Assert.Equal(host.Last(), client.Last());
	}

	// ChainHit counts four coins hitting the weapon, RotatingBlast spins as its data says, and ChargeShot,
	// released once the coins took the first session ids, launches no arrow of the client's own.
	[Fact]
	public void ActionsShowTheHostsStateAndLaunchNothingOnTheClient()
	{
		var (host, client) = Play(12, (f, c) =>
		{
			Character fighter = MatchManager.GetFight(0);
			Input.SetKey(KeyCode.J, f < 6);
			if (f == 1)
			{
				fighter.ApplyStatus(HitType.QKYZ, 10f);
				fighter.ApplyStatus(HitType.RotatingBlast, 10f, new RotatingBlastAction.BlastData { burstCount = 3 });
				fighter.ApplyStatus(HitType.ChargeShot, 10f);
			}
			if (f >= 2 && f < 6)
			{
				fighter.Launch(LaunchType.TongQian, fighter.Weapon.WeaponCollider.transform.position, 0f, default(BouncingProjectile.VelocityState));
			}
		}, () => new float[] { (float)MatchManager.GetFight(0).Weapon.GetComponentInChildren<Spinner>().mode, UnityEngine.Object.FindObjectsOfType<ActorState>().Length, (MatchManager.GetFight(0).GetEffect(HitType.QKYZ)?.CreateData() is ChainHitAction.ChainData chain ? chain.remaining : -1) });
		// the count changes on the host's next step, on the client with the snapshot
		Same(host.ConvertAll(look => look[..2]), client.ConvertAll(look => look[..2]));
		Assert.Equal(2f, host.Last()[2]);
		Assert.Equal(host.Last(), client.Last());
	}

	// The host ends the match and presses Return first: its setup starts the client's new session.
	[Fact]
	public void HostsRestartStartsTheClientsNewSession()
	{
		var (host, client) = Play(50, (f, c) =>
		{
			Character right = GameSession.Instance().GetPlayer(false).FightingPawn();
			if (right && !right.HasEffect(HitType.Damage))
			{
				ClientTests.Kill(right);
			}
			Input.SetKey(KeyCode.Return, GameSession.Instance().IsInputBlocked());
		}, () => new float[] { UnityEngine.Object.FindObjectsOfType<PlayerSelectPanel>().Length, UnityEngine.Object.FindObjectsOfType<PlayerSelectPanel>().Count(p => p.IsOpen) });
		Assert.Equal(new[] { 2f, 2f }, host.Last());
		Assert.Equal(host.Last(), client.Last());
	}
}
