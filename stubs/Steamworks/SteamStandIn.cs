// Stand-in for the Steam client behind Steamworks.NET: in-process users, lobbies and P2P packets, plus the host-side API that plays remote users.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	// The in-process Steam. Everything happens at once; callbacks and call results wait for SteamAPI.RunCallbacks.
	// Host side: AddUser, RemoteCreateLobby, RemoteJoin, RemoteLeave, RemoteSetLobbyData, RemoteInvite, RemoteSend, TakeSent.
	public static class SteamStandIn
	{
		internal sealed class Lobby
		{
			public CSteamID Id;

			public LobbyType Type;

			public int MaxMembers;

			public CSteamID Owner;

			public readonly List<CSteamID> Members = new List<CSteamID>();

			public readonly Dictionary<string, string> Data = new Dictionary<string, string>();

			public readonly HashSet<CSteamID> Invited = new HashSet<CSteamID>();
		}

		public sealed class Packet
		{
			public CSteamID From;

			public CSteamID To;

			public byte[] Data;

			public int Channel;

			public SendType Type;
		}

		public static readonly CSteamID LocalUser = new CSteamID(76561197960265729UL);

		private const ulong FirstLobbyId = 109775240917000001UL;

		// Signed in to the Steam servers (SteamManager.CheckSteamServersRequestStatus; CreateLobby fails without it).
		public static bool LoggedOn = true;

		// The overlay calls, e.g. "ActivateGameOverlayInviteDialog 109775240917000001" or "ActivateGameOverlayToUser <dialog> <user id>".
		public static readonly List<string> OverlayCalls = new List<string>();

		internal static readonly Dictionary<CSteamID, Lobby> lobbies = new Dictionary<CSteamID, Lobby>();

		internal static readonly List<CSteamID> lobbyList = new List<CSteamID>();

		private static readonly Dictionary<CSteamID, string> users = new Dictionary<CSteamID, string>();

		private static readonly Dictionary<CSteamID, List<Packet>> inboxes = new Dictionary<CSteamID, List<Packet>>();

		private static ulong nextUser;

		private static ulong nextLobby;

		static SteamStandIn()
		{
			SteamStandIn.ClearState();
			UnityEngine.PlayerLoop.AddResetHook(delegate
			{
				SteamStandIn.ClearState();
				CallbackRegistry.Reset();
			});
		}

		// Forgets all users but the local one ("Player"), all lobbies, packets and overlay calls; signs in. PlayerLoop.Reset also drops the listeners and queued callbacks.
		private static void ClearState()
		{
			SteamStandIn.users.Clear();
			SteamStandIn.users[SteamStandIn.LocalUser] = "Player";
			SteamStandIn.lobbies.Clear();
			SteamStandIn.lobbyList.Clear();
			SteamStandIn.inboxes.Clear();
			SteamStandIn.OverlayCalls.Clear();
			SteamStandIn.LoggedOn = true;
			SteamStandIn.nextUser = SteamStandIn.LocalUser.m_SteamID + 1UL;
			SteamStandIn.nextLobby = SteamStandIn.FirstLobbyId;
		}

		public static CSteamID AddUser(string name)
		{
			CSteamID user = new CSteamID(SteamStandIn.nextUser++);
			SteamStandIn.users[user] = name;
			return user;
		}

		public static CSteamID RemoteCreateLobby(CSteamID user, LobbyType type, int maxMembers) => SteamStandIn.NewLobby(user, type, maxMembers).Id;

		// The remote user enters the lobby if it exists and has room; the local user, when a member, gets a chat-update callback.
		public static bool RemoteJoin(CSteamID user, CSteamID lobby) => SteamStandIn.Enter(user, lobby) == 1U;

		public static void RemoteLeave(CSteamID user, CSteamID lobby)
		{
			SteamStandIn.Leave(user, lobby);
		}

		public static bool RemoteSetLobbyData(CSteamID user, CSteamID lobby, string key, string value) => SteamStandIn.SetData(user, lobby, key, value);

		// The remote user invites the local user: the join-request (GameErrorResult) and invite (LobbyInvite_t) callbacks are queued.
		public static void RemoteInvite(CSteamID user, CSteamID lobby)
		{
			Lobby found;
			if (SteamStandIn.lobbies.TryGetValue(lobby, out found))
			{
				found.Invited.Add(SteamStandIn.LocalUser);
			}
			CallbackRegistry.PostCallback(new LobbyInvite_t
			{
				m_ulSteamIDUser = user.m_SteamID,
				m_ulSteamIDLobby = lobby.m_SteamID
			});
			CallbackRegistry.PostCallback(new GameErrorResult
			{
				m_steamIDLobby = lobby
			});
		}

		// Queues a packet for the recipient.
		public static void RemoteSend(CSteamID from, CSteamID to, byte[] data, int channel)
		{
			SteamStandIn.Queue(new Packet
			{
				From = from,
				To = to,
				Data = (byte[])data.Clone(),
				Channel = channel,
				Type = SendType.k_EP2PSendReliable
			});
		}

		// Takes (and removes) the packets waiting for a user, e.g. what the local user sent to a remote user.
		public static List<Packet> TakeSent(CSteamID to)
		{
			List<Packet> inbox;
			if (!SteamStandIn.inboxes.TryGetValue(to, out inbox))
			{
				return new List<Packet>();
			}
			SteamStandIn.inboxes.Remove(to);
			return inbox;
		}

		internal static bool IsUser(CSteamID user)
		{
			return SteamStandIn.users.ContainsKey(user);
		}

		internal static string NameOf(CSteamID user)
		{
			string name;
			return SteamStandIn.users.TryGetValue(user, out name) ? name : "[unknown]";
		}

		internal static Lobby Find(CSteamID lobby)
		{
			Lobby found;
			SteamStandIn.lobbies.TryGetValue(lobby, out found);
			return found;
		}

		internal static Lobby NewLobby(CSteamID owner, LobbyType type, int maxMembers)
		{
			Lobby lobby = new Lobby();
			lobby.Id = new CSteamID(SteamStandIn.nextLobby++);
			lobby.Type = type;
			lobby.MaxMembers = maxMembers;
			lobby.Owner = owner;
			lobby.Members.Add(owner);
			SteamStandIn.lobbies[lobby.Id] = lobby;
			return lobby;
		}

		// Adds a member; returns the enter response (1 success, 2 does not exist, 3 not allowed, 4 full).
		internal static uint Enter(CSteamID user, CSteamID lobbyId)
		{
			Lobby lobby = SteamStandIn.Find(lobbyId);
			if (lobby == null)
			{
				return 2U;
			}
			if (lobby.Members.Contains(user))
			{
				return 1U;
			}
			if (lobby.Type == LobbyType.k_ELobbyTypePrivate && !lobby.Invited.Contains(user))
			{
				return 3U;
			}
			if (lobby.Members.Count >= lobby.MaxMembers)
			{
				return 4U;
			}
			lobby.Members.Add(user);
			SteamStandIn.NotifyMemberChange(lobby, user, EChatMemberStateChange.k_EChatMemberStateChangeEntered);
			return 1U;
		}

		internal static void Leave(CSteamID user, CSteamID lobbyId)
		{
			Lobby lobby = SteamStandIn.Find(lobbyId);
			if (lobby == null || !lobby.Members.Remove(user))
			{
				return;
			}
			if (lobby.Members.Count == 0)
			{
				SteamStandIn.lobbies.Remove(lobbyId);
				return;
			}
			if (lobby.Owner.Equals(user))
			{
				lobby.Owner = lobby.Members[0];
			}
			SteamStandIn.NotifyMemberChange(lobby, user, EChatMemberStateChange.k_EChatMemberStateChangeLeft);
		}

		internal static bool SetData(CSteamID user, CSteamID lobbyId, string key, string value)
		{
			Lobby lobby = SteamStandIn.Find(lobbyId);
			if (lobby == null || !lobby.Owner.Equals(user))
			{
				return false;
			}
			lobby.Data[key] = value;
			if (lobby.Members.Contains(SteamStandIn.LocalUser))
			{
				CallbackRegistry.PostCallback(new LobbyDataUpdate_t
				{
					m_ulSteamIDLobby = lobbyId.m_SteamID
				});
			}
			return true;
		}

		internal static void Queue(Packet packet)
		{
			List<Packet> inbox;
			if (!SteamStandIn.inboxes.TryGetValue(packet.To, out inbox))
			{
				inbox = new List<Packet>();
				SteamStandIn.inboxes[packet.To] = inbox;
			}
			inbox.Add(packet);
		}

		internal static Packet Peek(CSteamID to, int channel, bool remove)
		{
			List<Packet> inbox;
			if (!SteamStandIn.inboxes.TryGetValue(to, out inbox))
			{
				return null;
			}
			int index = inbox.FindIndex(p => p.Channel == channel);
			if (index < 0)
			{
				return null;
			}
			Packet packet = inbox[index];
			if (remove)
			{
				inbox.RemoveAt(index);
			}
			return packet;
		}

		private static void NotifyMemberChange(Lobby lobby, CSteamID user, EChatMemberStateChange change)
		{
			if (user.Equals(SteamStandIn.LocalUser) || !lobby.Members.Contains(SteamStandIn.LocalUser))
			{
				return;
			}
			CallbackRegistry.PostCallback(new LobbyDataUpdateResult
			{
				m_ulSteamIDLobby = lobby.Id.m_SteamID,
				m_ulSteamIDUserChanged = user.m_SteamID,
				m_ulSteamIDMakingChange = user.m_SteamID,
				m_rgfChatMemberStateChange = (uint)change
			});
		}
	}
}
