// Stand-in for the Steamworks.NET interfaces, written from the game's calls.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamMatchmaking
	{
		// Creates a lobby owned by the local user: a LobbyEnteredResult callback, then a LobbyCreatedResult call result.
		public static SteamAPICall_t CreateLobby(LobbyType eLobbyType, int cMaxMembers)
		{
			if (!SteamStandIn.LoggedOn)
			{
				return CallbackRegistry.PostCallResult(new LobbyCreatedResult
				{
					m_eResult = ResultCode.NoConnection
				});
			}
			SteamStandIn.Lobby lobby = SteamStandIn.NewLobby(SteamStandIn.LocalUser, eLobbyType, cMaxMembers);
			// As in Steam, the LobbyEnter callback arrives before the LobbyCreated call result.
			CallbackRegistry.PostCallback(new LobbyEnteredResult
			{
				m_ulSteamIDLobby = lobby.Id.m_SteamID,
				m_EChatRoomEnterResponse = 1U
			});
			return CallbackRegistry.PostCallResult(new LobbyCreatedResult
			{
				m_eResult = ResultCode.OK,
				m_ulSteamIDLobby = lobby.Id.m_SteamID
			});
		}

		// JoinLobby: the local user enters the lobby; the LobbyEnteredResult (call result and callback) carries the response.
		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
		{
			uint response = SteamStandIn.Enter(SteamStandIn.LocalUser, steamIDLobby);
			return CallbackRegistry.PostCallResult(new LobbyEnteredResult
			{
				m_ulSteamIDLobby = steamIDLobby.m_SteamID,
				m_EChatRoomEnterResponse = response
			});
		}

		public static void LeaveLobby(CSteamID steamIDLobby)
		{
			SteamStandIn.Leave(SteamStandIn.LocalUser, steamIDLobby);
		}

		// RequestLobbyList: the public lobbies, as a LobbyListResult call result (and a LobbyMatchList_t callback); read them with GetLobbyByIndex.
		public static SteamAPICall_t RequestLobbyList()
		{
			SteamStandIn.lobbyList.Clear();
			foreach (SteamStandIn.Lobby lobby in SteamStandIn.lobbies.Values)
			{
				if (lobby.Type == LobbyType.Public)
				{
					SteamStandIn.lobbyList.Add(lobby.Id);
				}
			}
			CallbackRegistry.PostCallback(default(LobbyMatchList_t));
			return CallbackRegistry.PostCallResult(new LobbyListResult
			{
				m_nLobbiesMatching = (uint)SteamStandIn.lobbyList.Count
			});
		}

		// GetLobbyByIndex (from the last lobby list); Nil when out of range.
		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			if (iLobby < 0 || iLobby >= SteamStandIn.lobbyList.Count)
			{
				return CSteamID.Nil;
			}
			return SteamStandIn.lobbyList[iLobby];
		}

		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			SteamStandIn.Lobby lobby = SteamStandIn.Find(steamIDLobby);
			return lobby == null ? 0 : lobby.Members.Count;
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			SteamStandIn.Lobby lobby = SteamStandIn.Find(steamIDLobby);
			if (lobby == null || iMember < 0 || iMember >= lobby.Members.Count)
			{
				return CSteamID.Nil;
			}
			return lobby.Members[iMember];
		}

		// GetLobbyData: "" when the lobby or key is unknown.
		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			SteamStandIn.Lobby lobby = SteamStandIn.Find(steamIDLobby);
			string value;
			if (lobby == null || !lobby.Data.TryGetValue(pchKey, out value))
			{
				return string.Empty;
			}
			return value;
		}

		// SetLobbyData: only the owner may set; members get a LobbyDataUpdate_t callback.
		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue) => SteamStandIn.SetData(SteamStandIn.LocalUser, steamIDLobby, pchKey, pchValue);

		public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
		{
			SteamStandIn.Lobby lobby = SteamStandIn.Find(steamIDLobby);
			return lobby == null ? CSteamID.Nil : lobby.Owner;
		}
	}

	public static class SteamUser
	{
		// GetSteamID: the local user.
		public static CSteamID GetSteamID() => SteamStandIn.LocalUser;
	}

	// SteamFriends; the overlay calls are recorded in SteamStandIn.OverlayCalls.
	public static class SteamFriends
	{
		public static string GetFriendPersonaName(CSteamID steamIDFriend) => SteamStandIn.NameOf(steamIDFriend);

		public static void ActivateGameOverlayToUser(string pchDialog, CSteamID steamID)
		{
			SteamStandIn.OverlayCalls.Add("ActivateGameOverlayToUser " + pchDialog + " " + steamID);
		}

		public static void ActivateGameOverlayInviteDialog(CSteamID steamIDLobby)
		{
			SteamStandIn.OverlayCalls.Add("ActivateGameOverlayInviteDialog " + steamIDLobby);
		}
	}

	public static class SteamApps
	{
		// BIsAppInstalled: no other app is installed or owned here.
		public static bool BIsAppInstalled(AppId_t appID) => false;
	}

	// SteamNetworking: P2P packets queued per recipient.
	public static class SteamNetworking
	{
		// SendP2PPacket: queues the first cubData bytes for the remote user (read them with SteamStandIn.TakeSent); an unknown user gets a connect-fail callback.
		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, SendType eP2PSendType, int nChannel)
		{
			if (!steamIDRemote.IsValid() || cubData > pubData.Length)
			{
				return false;
			}
			if (!SteamStandIn.IsUser(steamIDRemote))
			{
				CallbackRegistry.PostCallback(new LobbyJoinRequestResult
				{
					m_steamIDRemote = steamIDRemote,
					m_eP2PSessionError = (byte)EP2PSessionError.k_EP2PSessionErrorDestinationNotLoggedIn
				});
				return true;
			}
			byte[] data = new byte[cubData];
			Array.Copy(pubData, data, (int)cubData);
			SteamStandIn.Queue(new SteamStandIn.Packet
			{
				From = SteamStandIn.LocalUser,
				To = steamIDRemote,
				Data = data,
				Channel = nChannel,
				Type = eP2PSendType
			});
			return true;
		}

		// IsP2PPacketAvailable for the local user on the channel.
		public static bool IsP2PPacketAvailable(ref uint pcubMsgSize, int nChannel)
		{
			SteamStandIn.Packet packet = SteamStandIn.Peek(SteamStandIn.LocalUser, nChannel, false);
			if (packet == null)
			{
				pcubMsgSize = 0U;
				return false;
			}
			pcubMsgSize = (uint)packet.Data.Length;
			return true;
		}

		// ReadP2PPacket: takes the next packet on the channel, copying at most cubDest bytes.
		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, ref uint pcubMsgSize, ref CSteamID psteamIDRemote, int nChannel)
		{
			SteamStandIn.Packet packet = SteamStandIn.Peek(SteamStandIn.LocalUser, nChannel, true);
			if (packet == null)
			{
				pcubMsgSize = 0U;
				return false;
			}
			int count = Math.Min(packet.Data.Length, Math.Min((int)cubDest, pubDest.Length));
			Array.Copy(packet.Data, pubDest, count);
			pcubMsgSize = (uint)packet.Data.Length;
			psteamIDRemote = packet.From;
			return true;
		}
	}
}
