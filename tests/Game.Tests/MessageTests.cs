/*
 * Round-trips each NetMessage kind over Steam P2P. The host sends the message to a lobby client,
 * the same bytes are sent back as from that client, and MessageSender.Poll hands the decoded
 * message to the game's handler. Each section then reads the result where that handler puts it:
 * MomentNetSync's buffers for buttons and aim, the boards and players, PendingQueues for snapshots
 * and event states, and the rebuilt boards for SetupMessage.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class MessageTests
{
	/// <summary>
	/// The lobby member added at the test's start, used by Echo as both the send target and the
	/// sender of the echoed bytes.
	/// </summary>
	private static CSteamID client;

	// Sends the message to the client as Steam P2P bytes; the client sends the same bytes back and
	// the host's poll hands the message, stamped with the client's id, to its handler.
	private static void Echo(NetMessage message, int times = 1)
	{
		// Discards packets already sent to the client, so only this message's copies are echoed
		// back.
		SteamStandIn.TakeSent(MessageTests.client);
		for (int i = 0; i < times; i++)
		{
			MessageSender.Send(message, MessageTarget.TargetReliable, MessageTests.client.m_SteamID);
		}
		foreach (SteamStandIn.Packet packet in SteamStandIn.TakeSent(MessageTests.client))
		{
			SteamStandIn.RemoteSend(MessageTests.client, SteamStandIn.LocalUser, packet.Data, 0);
		}
		MessageSender.Poll();
	}

	// every message kind goes out and comes back to its handler with equal fields.
	[Fact]
	public void EveryMessageReachesItsHandlerOverP2P()
	{
		using var world = new TestWorld();
		MessageTests.client = SteamStandIn.AddUser("Client");
		MatchTests.EnterLobby(world, MessageTests.client, true);
		MatchTests.StartSession();
		GameSession session = GameSession.Instance();
		// The host's start sent its SetupMessage (wire id 0) to every member.
		Assert.Equal(0, SteamStandIn.TakeSent(MessageTests.client)[0].Data[0]);
		// The message is sent twice, and the buffer is cleared before reading. ReadStatePair's
		// second output is then the client's buttons, stamped with its Steam id and ObjectId 1.
		MessageTests.Echo(new ButtonMessage { Tick = 7, IsLeft = false, Up = true, Cancel = true }, 2);
		MomentNetSync.Instance().ClearStateBuffer();
		MomentNetSync.Instance().ReadStatePair(out ButtonInput hostSide, out ButtonInput buttons);
		Assert.True(buttons.Stamp == MessageTests.client.m_SteamID && buttons.Tick == 7 && buttons.ObjectId == 1 && buttons.Up && buttons.Cancel && !buttons.Down);

		// Both pick: the left player with its keys, the right board with the client's confirms.
		for (int i = 0; i < 12 && !MatchManager.AreFightsReady(); i++)
		{
			// J is held only on every fourth frame, so each hold is a separate press. The client
			// confirms on every frame until the fights are ready, for at most 12 frames.
			Input.SetKey(KeyCode.J, i % 4 == 0);
			MessageTests.Echo(new ButtonMessage { IsLeft = false, Confirm = true });
			PlayerLoop.Frame();
		}
		// The last FightsMessage the host sent must match fighter 3's CreateData.
		FightsMessage fights = (FightsMessage)SteamStandIn.TakeSent(MessageTests.client).Select(p => MessageSender.Deserialize(p.Data, 0)).Last(m => m is FightsMessage);
		Assert.Equal(fights.RightSecond, MatchManager.GetFight(3).GetCreateData());
		MessageTests.Echo(new PlayerPhaseMessage { IsLeft = false, Phase = a3ftgPlayer.PlayerPhase.SecondPawnFight });
		Assert.Same(MatchManager.GetFight(3), session.GetPlayer(false).FightingPawn());

		MessageTests.Echo(new EntityMessage { Tick = 9, FighterId = 3, Aim = Vector2.left, Reload = true, Special = true }, 2);
		MomentNetSync.Instance().ClearEntityBuffer();
		MomentNetSync.Instance().ReadEntityPair(out AimInput hostAim, out AimInput aim);
		Assert.True(aim.Tick == 9 && aim.ObjectId == 3 && aim.Aim == Vector2.left && aim.Reload && aim.Special && !aim.Fire);

		// With a NetworkDriver created, the echoed snapshot and state messages are read back from
		// PendingQueues.
		NetworkDriver.Create();
		EntitySnapshotMessage snapshot = new EntitySnapshotMessage { Tick = 4 };
		snapshot.RightSecond = FighterSnapshot.Capture(MatchManager.GetFight(3));
		snapshot.DayCycle.PhaseTimer = 77;
		snapshot.DayCycle.State = BattleDayCycle.DayPhase.PubgDown;
		MessageTests.Echo(snapshot);
		PendingQueues.Instance().TryDequeueInput(out EntitySnapshotMessage inputs);
		Assert.True(inputs.Tick == 4 && inputs.DayCycle.PhaseTimer == 77 && inputs.DayCycle.State == BattleDayCycle.DayPhase.PubgDown && inputs.RightSecond.FighterId == 3);
		Assert.Equal(snapshot.RightSecond.BodyPosition, inputs.RightSecond.BodyPosition);
		StateSnapshotMessage state = new StateSnapshotMessage();
		state.Events.PhaseEvents.Add(new PhaseEvent { Type = PhaseEventType.Attack, id = 2 });
		state.Events.CardEvents.Add(new CardEvent { Type = ActionType.Confirm, isHost = true, index = 4, target = 1 });
		state.Events.FightEvents.Add(new EntityRecord { EntityId = 3, PayloadKind = FightEventType.DieMoment });
		MessageTests.Echo(state);
		PendingQueues.Instance().TryDequeueState(out StateSnapshotMessage events);
		Assert.Equal(state.Events.PhaseEvents, events.Events.PhaseEvents);
		Assert.Equal(state.Events.CardEvents, events.Events.CardEvents);
		Assert.Equal(FightEventType.DieMoment, events.Events.FightEvents[0].PayloadKind);

		PlayerSelectPanel board = MatchManager.GetLeftBoard();
		// A second SetupMessage rebuilds the boards, so the left board is a new object.
		MessageTests.Echo(new SetupMessage());
		Assert.NotSame(board, MatchManager.GetLeftBoard());
		Assert.Empty(world.Errors);
	}
}
