using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Where a message goes: All (every member, the sender included), OnlyServer (the lobby leader),
/// TargetReliable/TargetUnreliable (the member given by id).
/// </summary>
public enum MessageTarget
{
	All,
	OnlyServer,
	TargetReliable,
	TargetUnreliable
}

/// <summary>
/// Sends messages as StateStream bytes over Steam P2P (LobbyManager.SendPacket) and hands received
/// ones, stamped with their sender, to their handlers. A message for the local user is delivered
/// at once through the same bytes.
/// </summary>
public static class MessageSender
{
	/// <summary>
	/// Wire ids: the index in this list is the first byte of a packet.
	/// </summary>
	private static readonly Type[] MessageTypes = new Type[]
	{
		typeof(SetupMessage),
		typeof(FightsMessage),
		typeof(PlayerPhaseMessage),
		typeof(ButtonMessage),
		typeof(EntityMessage),
		typeof(EntitySnapshotMessage),
		typeof(StateSnapshotMessage)
	};

	public static void Send<T>(T message, MessageTarget target, ulong targetId) where T : NetMessage
	{
		LobbyClient lobby = LobbyClient.GetInstance();
		byte[] data = MessageSender.Serialize(message);
		ulong localId = lobby.localId.m_SteamID;
		switch (target)
		{
		case MessageTarget.All:
			lobby.ForEachMember(delegate(ulong member)
			{
				LobbyManager.SendPacket(new CSteamID(member), data, true);
			});
			MessageSender.Receive(data, localId);
			break;
		case MessageTarget.OnlyServer:
			MessageSender.SendTo(lobby.leaderId.m_SteamID, localId, data, true);
			break;
		case MessageTarget.TargetReliable:
			MessageSender.SendTo(targetId, localId, data, true);
			break;
		case MessageTarget.TargetUnreliable:
			MessageSender.SendTo(targetId, localId, data, false);
			break;
		default:
			throw new ArgumentOutOfRangeException("target");
		}
	}

	private static void SendTo(ulong receiver, ulong localId, byte[] data, bool reliable)
	{
		if (receiver == localId)
		{
			MessageSender.Receive(data, localId);
			return;
		}
		LobbyManager.SendPacket(new CSteamID(receiver), data, reliable);
	}

	/// <summary>
	/// Reads every waiting P2P packet and dispatches it. Called once per frame by GameSession.
	/// </summary>
	public static void Poll()
	{
		LobbyManager.ReadPackets(delegate(byte[] data, CSteamID sender)
		{
			MessageSender.Receive(data, sender.m_SteamID);
		});
	}

	public static byte[] Serialize(NetMessage message)
	{
		int id = Array.IndexOf<Type>(MessageSender.MessageTypes, message.GetType());
		if (id < 0)
		{
			throw new ArgumentException("Unknown message type " + message.GetType().Name);
		}
		StateStream stream = new StateStream();
		message.Write(stream);
		byte[] body = stream.ToArray();
		byte[] data = new byte[body.Length + 1];
		data[0] = (byte)id;
		Buffer.BlockCopy(body, 0, data, 1, body.Length);
		return data;
	}

	public static NetMessage Deserialize(byte[] data, ulong sender)
	{
		if (data.Length == 0 || data[0] >= MessageSender.MessageTypes.Length)
		{
			return null;
		}
		NetMessage message = (NetMessage)Activator.CreateInstance(MessageSender.MessageTypes[data[0]]);
		byte[] body = new byte[data.Length - 1];
		Buffer.BlockCopy(data, 1, body, 0, body.Length);
		message.Read(new StateStream(body));
		message.SenderSteamId = sender;
		return message;
	}

	public static void Receive(byte[] data, ulong sender)
	{
		NetMessage message = MessageSender.Deserialize(data, sender);
		if (message == null)
		{
			return;
		}
		MessageSender.Dispatch(message);
	}

	/// <summary>
	/// Hands a message to its handler; a message whose handler does not exist on this side
	/// (host-only or client-only) is dropped.
	/// </summary>
	public static void Dispatch(NetMessage message)
	{
		if (message is SetupMessage setup)
		{
			// on the end screen (input blocked there) the host restarted first: its setup starts this side's new session
			if (GameSession.Instance() && GameSession.Instance().IsInputBlocked())
			{
				GameSession.Instance().ShutDownThenRestart();
			}
			if (MatchManager.Instance())
			{
				MatchManager.Instance().OnSetup(setup);
			}
		}
		else if (message is FightsMessage fights)
		{
			if (MatchManager.Instance())
			{
				MatchManager.Instance().OnFightsCreated(fights);
			}
		}
		else if (message is PlayerPhaseMessage phase)
		{
			if (MatchManager.Instance())
			{
				MatchManager.Instance().OnPlayerPhase(phase);
			}
		}
		else if (message is ButtonMessage buttons)
		{
			if (MomentNetSync.Instance())
			{
				MomentNetSync.Instance().ReceiveState(buttons);
			}
		}
		else if (message is EntityMessage aim)
		{
			if (MomentNetSync.Instance())
			{
				MomentNetSync.Instance().ReceiveEntity(aim);
			}
		}
		else if (message is EntitySnapshotMessage entitySnapshot)
		{
			if (PendingQueues.Instance())
			{
				PendingQueues.Instance().EnqueueInput(entitySnapshot);
			}
		}
		else if (message is StateSnapshotMessage stateSnapshot)
		{
			if (PendingQueues.Instance())
			{
				PendingQueues.Instance().EnqueueState(stateSnapshot);
			}
		}
	}
}
