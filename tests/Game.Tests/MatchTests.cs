/*
 * Plays whole matches in a TestWorld. Shared helpers start a GameSession, enter a Steam lobby as
 * host or client, press keys over a fixed number of frames, and queue NetMessages for the local
 * user as if a peer had sent them. The tests check the two selection boards, the host's broadcast
 * snapshots, the client applying the host's events, the moment dispatcher, the day cycle, the
 * battle camera, world-state comparison, and the merging and pacing rules of PendingQueues. The
 * other test classes reuse EnterLobby, StartSession, StartLocalFight and Press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class MatchTests
{
	/// <summary>
	/// Holds all the keys for one frame, releases them, then runs four more frames, so one call is
	/// one press spanning five frames.
	/// </summary>
	internal static void Press(params KeyCode[] keys)
	{
		Array.ForEach(keys, k => Input.SetKey(k, true));
		PlayerLoop.Frame();
		Array.ForEach(keys, k => Input.SetKey(k, false));
		PlayerLoop.Frames(4);
	}

	// The game's lobby front end enters a Steam lobby with a remote member: its own new lobby (the local
	// user hosts; CreateLobby logs a divider as an error) or the member's (the member hosts).
	internal static void EnterLobby(TestWorld world, CSteamID member, bool host)
	{
		LobbyManager.Initialize();
		if (host)
		{
			LobbyManager.CreateLobby(false);
			PlayerLoop.Frame();
			SteamStandIn.RemoteJoin(member, LobbyManager.GetLobbyId());
			// Drops the errors logged while creating, so a test's closing
			// Assert.Empty(world.Errors) covers only what follows.
			world.Errors.Clear();
		}
		else
		{
			LobbyManager.JoinLobby(SteamStandIn.RemoteCreateLobby(member, LobbyType.k_ELobbyTypePublic, 2));
			PlayerLoop.Frame();
		}
	}

	internal static void StartSession()
	{
		// Adds the GameSession and runs five frames, so its start-up, including opening both
		// boards, has run before a test looks.
		new GameObject("GameSession").AddComponent<GameSession>();
		PlayerLoop.Frames(5);
	}

	// Both local players pick two fighters on their boards (left: 1, 2; right: 1, 2 with the other skin).
	internal static void StartLocalFight()
	{
		StartSession();
		foreach (KeyCode key in new[] { KeyCode.D, KeyCode.J, KeyCode.J, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.Keypad1, KeyCode.Keypad1 })
		{
			MatchTests.Press(key);
		}
		PlayerLoop.Frames(5);
	}

	/// <summary>
	/// Runs frames until done holds, at most 5000, and returns how many ran. It returns 0 if done
	/// already holds and 5000 if it never did, so callers can assert on timing.
	/// </summary>
	private static int FramesUntil(Func<bool> done)
	{
		int frames = 0;
		while (!done() && frames < 5000)
		{
			PlayerLoop.Frame();
			frames++;
		}
		return frames;
	}

	/// <summary>
	/// Serializes the message as the peer would and queues it for the local user, so it is read on
	/// a later frame like any received packet.
	/// </summary>
	internal static void FromPeer(CSteamID peer, NetMessage message)
	{
		SteamStandIn.RemoteSend(peer, SteamStandIn.LocalUser, MessageSender.Serialize(message), 0);
	}

	private static CardEvent Card(ActionType type, bool isHost, int index, int target)
	{
		return new CardEvent { Type = type, isHost = isHost, index = index, target = target };
	}

	/// <summary>
	/// Wraps card events in one state snapshot, the message in which board actions travel from the
	/// host.
	/// </summary>
	private static StateSnapshotMessage States(params CardEvent[] cards)
	{
		StateSnapshotMessage message = new StateSnapshotMessage();
		message.Events.CardEvents.AddRange(cards);
		return message;
	}

	/// <summary>
	/// Index of the board's selected button, the cursor position the board tests compare.
	/// </summary>
	private static int Slot(PlayerSelectPanel board) => board.GetSelectedButton.GetSlotIndex();

	[Fact]
	public void BoardsMoveSkipTheirOwnPickConfirmWithTheSkinRuleAndCancel()
	{
		using var world = new TestWorld();
		MatchTests.StartSession();
		PlayerSelectPanel left = MatchManager.GetLeftBoard();
		PlayerSelectPanel right = MatchManager.GetRightBoard();
		Assert.True(left.IsOpen && right.IsOpen);
		Assert.Equal(3, MatchTests.Slot(right));
		MatchTests.Press(KeyCode.D);
		// J confirms a pick, and the cursor then reads slot 2. A then moves it to 0, passing over
		// the board's own pick rather than landing on it.
		MatchTests.Press(KeyCode.J);
		Assert.Equal(2, MatchTests.Slot(left));
		MatchTests.Press(KeyCode.A);
		Assert.Equal(0, MatchTests.Slot(left));
		// K cancels that pick: GetResults returns none and the cursor is on slot 1.
		MatchTests.Press(KeyCode.K);
		left.GetResults(out var picks);
		Assert.Empty(picks);
		Assert.Equal(1, MatchTests.Slot(left));
		MatchTests.Press(KeyCode.J);
		MatchTests.Press(KeyCode.UpArrow);
		MatchTests.Press(KeyCode.RightArrow);
		MatchTests.Press(KeyCode.Keypad1);
		left.GetResults(out picks);
		right.GetResults(out var rightPicks);
		// Both boards picked button 1. The right board, taking what the left already holds, gets
		// skin 1 instead of 0.
		Assert.Equal((1, 0), (picks[0].ButtonIndex, picks[0].SkinIndex));
		Assert.Equal((1, 1), (rightPicks[0].ButtonIndex, rightPicks[0].SkinIndex));
		// up from slot 4 is the board's own pick, with nothing beyond it: the cursor stays
		MatchTests.Press(KeyCode.S);
		MatchTests.Press(KeyCode.A);
		Assert.Equal(4, MatchTests.Slot(left));
		MatchTests.Press(KeyCode.W);
		Assert.Equal(4, MatchTests.Slot(left));
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void HostTurnsDriveBoardsAndFightersAndBroadcastSnapshots()
	{
		using var world = new TestWorld();
		CSteamID client = SteamStandIn.AddUser("Client");
		MatchTests.EnterLobby(world, client, true);
		MatchTests.StartSession();
		// The client (right board) presses up, right, confirm, confirm while the host picks with D, J, J.
		KeyCode[] hostKeys = { KeyCode.D, KeyCode.J, KeyCode.J, KeyCode.None };
		// In each round one host key is held for a frame together with one client ButtonMessage,
		// then four frames follow with empty client messages. The fourth host key is None, so that
		// round carries only the client's second confirm.
		for (int i = 0; i < 4; i++)
		{
			Input.SetKey(hostKeys[i], true);
			MatchTests.FromPeer(client, new ButtonMessage { Up = i == 0, Right = i == 1, Confirm = i >= 2 });
			PlayerLoop.Frame();
			Input.SetKey(hostKeys[i], false);
			for (int f = 0; f < 4; f++)
			{
				MatchTests.FromPeer(client, new ButtonMessage());
				PlayerLoop.Frame();
			}
		}
		// Fights must be ready within ten frames after the last round.
		Assert.True(MatchTests.FramesUntil(MatchManager.AreFightsReady) < 10);
		// For ten frames the host holds D while the client aims fighter 2 up, filling the input
		// buffers that the moment turn reads.
		Input.SetKey(KeyCode.D, true);
		for (int f = 0; f < 10; f++)
		{
			MatchTests.FromPeer(client, new EntityMessage { FighterId = 2, Aim = Vector2.up });
			PlayerLoop.Frame();
		}
		// Runs one moment turn by hand in its three steps. What it broadcast is then read back
		// from the packets sent to the client.
		MomentDriver.Instance().PrepareMomentTurn();
		MomentDriver.Instance().PrepareSimulatedMoment();
		MomentDriver.Instance().RunSimulatedMoment(false);
		List<NetMessage> sent = SteamStandIn.TakeSent(client).Select(p => MessageSender.Deserialize(p.Data, 0)).ToList();
		// The client's confirm comes back inside a state snapshot as a card event not marked as
		// the host's.
		Assert.Contains(sent.OfType<StateSnapshotMessage>(), m => m.Events.CardEvents.Any(c => c.Type == ActionType.Confirm && !c.isHost));
		EntitySnapshotMessage last = sent.OfType<EntitySnapshotMessage>().Last();
		// The last entity snapshot carries aim right for the host's fighter (from holding D) and
		// aim up for the client's, plus the current phase timer and the Day phase.
		Assert.Equal(Vector2.right, last.LeftFirst.Aim);
		Assert.Equal(Vector2.up, last.RightFirst.Aim);
		Assert.Equal(MatchManager.GetPhaseController().phaseTimer, last.DayCycle.PhaseTimer);
		Assert.Equal(BattleDayCycle.DayPhase.Day, last.DayCycle.State);
		// fresh buffers hand on the empty marker for both players: the simulated moment skips them
		MomentDriver.Instance().ResetFrame();
		MomentDriver.Instance().RunSimulatedMoment(false);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void ClientAppliesTheHostsEventsAndSnapshots()
	{
		using var world = new TestWorld();
		CSteamID host = SteamStandIn.AddUser("Host");
		MatchTests.EnterLobby(world, host, false);
		MatchTests.StartSession();
		// SetupMessage builds the client's boards; two frames let it take effect.
		MatchTests.FromPeer(host, new SetupMessage());
		PlayerLoop.Frames(2);
		// A Move card not marked host drives the right board, putting its cursor on slot 4.
		MatchTests.FromPeer(host, MatchTests.States(MatchTests.Card(ActionType.Move, false, 4, -1)));
		PlayerLoop.Frames(2);
		Assert.Equal(4, MatchTests.Slot(MatchManager.GetRightBoard()));
		// Four confirms pick both sides' fighters. FightsMessage then creates fighters 0 to 3 from
		// the listed CreateData, and both players enter their first pawn fight.
		MatchTests.FromPeer(host, MatchTests.States(MatchTests.Card(ActionType.Confirm, true, 0, 0), MatchTests.Card(ActionType.Confirm, true, 1, 1), MatchTests.Card(ActionType.Confirm, false, 3, 0), MatchTests.Card(ActionType.Confirm, false, 4, 1)));
		MatchTests.FromPeer(host, new FightsMessage { LeftFirst = new Character.CreateData(0, 0, true), LeftSecond = new Character.CreateData(1, 1, true), RightFirst = new Character.CreateData(2, 3, true), RightSecond = new Character.CreateData(3, 4, true) });
		MatchTests.FromPeer(host, new PlayerPhaseMessage { IsLeft = true, Phase = a3ftgPlayer.PlayerPhase.FirstPawnFight });
		MatchTests.FromPeer(host, new PlayerPhaseMessage { IsLeft = false, Phase = a3ftgPlayer.PlayerPhase.FirstPawnFight });
		PlayerLoop.Frames(3);
		// Only LeftFirst and the day cycle are filled in. Applying the snapshot moves fighter 0 to
		// (-3, 2) with aim left and sets the timer to 50, and the state's DieMoment record kills
		// fighter 2.
		EntitySnapshotMessage snapshot = new EntitySnapshotMessage();
		snapshot.LeftFirst = new FighterSnapshot(0) { Standing = true, BodyPosition = new Vector2(-3f, 2f), Aim = Vector2.left };
		snapshot.DayCycle = new DayCycleSnapshot { PhaseTimer = 50, State = BattleDayCycle.DayPhase.Day };
		StateSnapshotMessage states = new StateSnapshotMessage();
		states.Events.FightEvents.Add(new EntityRecord { EntityId = 2, PayloadKind = FightEventType.DieMoment });
		MatchTests.FromPeer(host, snapshot);
		MatchTests.FromPeer(host, states);
		PlayerLoop.Frame();
		Character fighter = MatchManager.GetFight(0);
		Assert.Equal(new Vector3(-3f, 2f, 0f), fighter.transform.position);
		Assert.Equal(Vector2.left, fighter.GetAim());
		Assert.Equal(50, MatchManager.GetPhaseController().phaseTimer);
		Assert.True(MatchManager.GetFight(2).IsDead());
		// Once the snapshot has been applied, Character.IsReplaying is false again.
		Assert.False(Character.IsReplaying);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void DispatcherRoutesEventsAndPlaysOnlyTheFirstMomentByPriority()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		List<PhaseEvent> phases = new List<PhaseEvent> { new PhaseEvent { Type = PhaseEventType.FadeInNight } };
		// By priority, the die moment on fighter 2 is the one that plays and becomes
		// BehaviorController's target. The big hurt on fighter 0 does not take its 3000, so only
		// the small hurt counts: 10000 - 100 = 9900.
		List<EntityRecord> records = new List<EntityRecord>
		{
			new EntityRecord { EntityId = 0, PayloadKind = FightEventType.BigHurtMoment, Payload = new HurtInfo { amount = 3000 } },
			new EntityRecord { EntityId = 0, PayloadKind = FightEventType.SmallHurt, Payload = new HurtInfo { amount = 100 } },
			new EntityRecord { EntityId = 2, PayloadKind = FightEventType.DieMoment },
			new EntityRecord { EntityId = 0, PayloadKind = FightEventType.CreateProp, Payload = new CreatePropInfo { instanceId = 7, prefabPath = "Prop", position = new Vector2(2f, 3f) } },
			new EntityRecord { EntityId = 0, PayloadKind = FightEventType.ChangeProp, Payload = new ChangePropInfo { instanceId = 7, weaponType = 9 } }
		};
		MomentDispatcher.ProcessMoments(phases, records);
		// The FadeInNight phase event turns on the charge effect root.
		Assert.True(MatchManager.GetPhaseController().chargeEffectRoot.gameObject.activeSelf);
		Assert.Equal(9900, MatchManager.GetFight(0).GetHealth());
		Assert.True(MatchManager.GetFight(2).IsDead());
		Assert.Same(MatchManager.GetFight(2), BehaviorController.Instance().Target);
		// the prop at its place is now of weapon type 9
		Assert.Null(GameObject.Find("Prop"));
		Assert.Equal(new Vector3(2f, 3f, 0f), GameObject.Find("Weapon9").transform.position);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void DayNightCycleRunsItsPhasesHitsTheFighterOutsideAndFramesBoth()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		BattleDayCycle cycle = MatchManager.GetPhaseController();
		Assert.Equal(0f, cycle.worldBounds.GetTargetCenter().x, 2);
		Assert.True(cycle.worldBounds.GetTargetSize().x > 12f);
		// Day lasts 1780 to 1800 frames before FadeInNight. By then the lighting bar is full and
		// the charge effects are on.
		Assert.InRange(MatchTests.FramesUntil(() => cycle.GetState() == BattleDayCycle.DayPhase.FadeInNight), 1780, 1800);
		Assert.Equal(1f, cycle.lightingBar.Fill);
		Assert.True(cycle.chargeEffectRoot.gameObject.activeSelf);
		// Each transition phase after that lasts exactly 120 frames.
		Assert.Equal(120, MatchTests.FramesUntil(() => cycle.GetState() == BattleDayCycle.DayPhase.PubgDown));
		MatchTests.FramesUntil(() => cycle.GetState() == BattleDayCycle.DayPhase.FadeInDay);
		// The fall takes 1500 of fighter 2's 10000 and none of fighter 0's, and starts an
		// earthquake that is still running.
		Assert.Equal(10000 - 1500, MatchManager.GetFight(2).GetHealth());
		Assert.Equal(10000, MatchManager.GetFight(0).GetHealth());
		Assert.True(EffectCategory.GetEarthquakeRemainingTime() > 0f);
		Assert.Equal(120, MatchTests.FramesUntil(() => cycle.GetState() == BattleDayCycle.DayPhase.Day));
		// Fighters 2 and 3 are the right side's pair. Once both are dead, the next frame disables
		// the cycle.
		MatchManager.GetFight(2).Die();
		MatchManager.GetFight(3).Die();
		PlayerLoop.Frame();
		Assert.Equal(BattleDayCycle.DayPhase.Disable, cycle.GetState());
		Assert.Empty(world.Errors);
	}

	// the battle camera's rig follows the frame round both fighters, even at the walls, and
	// the falling attack's earthquake shakes the camera in it.
	[Fact]
	public void BattleCameraFramesBothFightersAndShakesWithTheFallingAttack()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		Camera camera = CameraController.Current().view;
		// The fighters stand at x -12.8 and 12.8. 180 frames let the rig settle, after which both
		// must lie strictly inside the viewport.
		MatchManager.GetFight(0).transform.position = new Vector3(-12.8f, 0f, 0f);
		MatchManager.GetFight(2).transform.position = new Vector3(12.8f, 0f, 0f);
		PlayerLoop.Frames(180);
		foreach (Vector3 seen in new[] { 0, 2 }.Select(i => camera.WorldToViewportPoint(MatchManager.GetFight(i).transform.position)))
		{
			Assert.True(seen.x > 0f && seen.x < 1f && seen.y > 0f && seen.y < 1f, seen.ToString());
		}
		// One frame after an Attack phase event with id 2, the camera's local position has moved
		// away from where it rested.
		Vector3 still = camera.transform.localPosition;
		MomentDispatcher.ProcessMoments(new List<PhaseEvent> { new PhaseEvent { Type = PhaseEventType.Attack, id = 2 } }, new List<EntityRecord>());
		PlayerLoop.Frame();
		Assert.NotEqual(still, camera.transform.localPosition);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void WorldStateTellsTwoCapturesApart()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		WorldState before = new WorldState();
		before.Capture();
		WorldState same = new WorldState();
		same.Capture();
		Assert.Equal(4, before.Pawns.Count);
		Assert.True(WorldState.IsMatch(before, same));
		MatchManager.GetFight(0).transform.position += Vector3.right;
		// RecordStates refreshes a state already captured, so this compare sees fighter 0's new
		// position.
		same.RecordStates();
		Assert.False(WorldState.IsMatch(before, same));
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void PendingStatesMergeInArrivalOrder()
	{
		PlayerLoop.Reset();
		PendingQueues queues = new GameObject().AddComponent<PendingQueues>();
		for (int i = 0; i < 3; i++)
		{
			queues.EnqueueState(MatchTests.States(MatchTests.Card(ActionType.Move, true, i, -1)));
		}
		// The three queued snapshots come out as one, with their card events in queuing order, and
		// the queue is then empty.
		Assert.True(queues.TryDequeueState(out StateSnapshotMessage merged));
		Assert.Equal(new[] { 0, 1, 2 }, merged.Events.CardEvents.Select(c => c.index));
		Assert.False(queues.TryDequeueState(out merged));
	}

	[Fact]
	public void PendingInputsRepeatTheLastWhenStarvedAndSkipWhenFlooded()
	{
		PlayerLoop.Reset();
		PendingQueues queues = new GameObject().AddComponent<PendingQueues>();
		queues.EnqueueInput(new EntitySnapshotMessage { Tick = 1 });
		queues.TryDequeueInput(out EntitySnapshotMessage input);
		// The second dequeue finds nothing new and repeats tick 1.
		queues.TryDequeueInput(out input);
		Assert.Equal(1, input.Tick);
		for (int tick = 2; tick <= 5; tick++)
		{
			queues.EnqueueInput(new EntitySnapshotMessage { Tick = tick });
		}
		List<int> handed = new List<int>();
		// The queue holds ticks 2 to 5 before the loop, and each step adds one and takes one, so
		// step n normally hands out n+2: ticks 2 to 16 for steps 0 to 14. From step 15 the oldest
		// is also dropped, so step 15 hands out 18 and step 16 hands out 20.
		for (int step = 0; step < 17; step++)
		{
			queues.EnqueueInput(new EntitySnapshotMessage { Tick = 6 + step });
			queues.TryDequeueInput(out input);
			handed.Add(input.Tick);
		}
		// Over its depth for more than fifteen steps: the oldest is dropped at each step.
		Assert.Equal(new[] { 16, 18, 20 }, handed.Skip(14));
	}
}
