// Stand-in for Steamworks.NET value types, enums and callback structs (renamed as the game names them), written from the game's calls.
using System;

namespace Steamworks
{
	[Serializable]
	public struct CSteamID
	{
		public static readonly CSteamID Nil = default(CSteamID);

		public ulong m_SteamID;

		public CSteamID(ulong id)
		{
			this.m_SteamID = id;
		}

		public static bool operator ==(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;

		public static bool operator !=(CSteamID a, CSteamID b) => !(a == b);

		// IsValid: not Nil.
		public bool IsValid() => this.m_SteamID != 0UL;

		public override string ToString() => this.m_SteamID.ToString();
	}

	[Serializable]
	public struct SteamAPICall_t
	{
		public static readonly SteamAPICall_t Invalid = default(SteamAPICall_t);

		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value)
		{
			this.m_SteamAPICall = value;
		}

		public override string ToString() => this.m_SteamAPICall.ToString();
	}

	[Serializable]
	public struct AppId_t
	{
		public static readonly AppId_t Invalid = default(AppId_t);
	}

	// ELobbyType, with the two spellings the game uses.
	public enum LobbyType
	{
		k_ELobbyTypePrivate = 0,
		FriendsOnly = 1,
		Public = 2,
		k_ELobbyTypePublic = 2
	}

	// EResult, with the two spellings of OK the game uses.
	public enum ResultCode
	{
		OK = 1,
		k_EResultOK = 1,
		NoConnection = 3
	}

	// EP2PSend.
	public enum SendType
	{
		k_EP2PSendUnreliableNoDelay = 1,
		k_EP2PSendReliable = 2
	}

	public enum EP2PSessionError
	{
		k_EP2PSessionErrorDestinationNotLoggedIn = 3
	}

	public enum EChatMemberStateChange
	{
		k_EChatMemberStateChangeEntered = 1,
		k_EChatMemberStateChangeLeft = 2
	}

	// LobbyCreated_t: result, lobby id.
	public struct LobbyCreatedResult
	{
		public ResultCode m_eResult;

		public ulong m_ulSteamIDLobby;
	}

	// LobbyMatchList_t: number of lobbies found.
	public struct LobbyListResult
	{
		public uint m_nLobbiesMatching;
	}

	// LobbyEnter_t: lobby id, chat permissions, locked, enter response (1 = success, 2 = does not exist, 3 = not allowed, 4 = full).
	public struct LobbyEnteredResult
	{
		public ulong m_ulSteamIDLobby;

		public uint m_rgfChatPermissions;

		public bool m_bLocked;

		public uint m_EChatRoomEnterResponse;
	}

	// LobbyChatUpdate_t: lobby id, user changed, user making the change, state change (EChatMemberStateChange).
	public struct LobbyDataUpdateResult
	{
		public ulong m_ulSteamIDLobby;

		public ulong m_ulSteamIDUserChanged;

		public ulong m_ulSteamIDMakingChange;

		public uint m_rgfChatMemberStateChange;
	}

	// GameLobbyJoinRequested_t: the lobby the local user was asked to join.
	public struct GameErrorResult
	{
		public CSteamID m_steamIDLobby;
	}

	// A lobby chat error about a remote user; nothing in this Steam causes one, so it is never raised.
	public struct LobbyChatErrorResult
	{
		public CSteamID m_steamIDRemote;
	}

	// P2PSessionConnectFail_t: remote user, error (EP2PSessionError).
	public struct LobbyJoinRequestResult
	{
		public CSteamID m_steamIDRemote;

		public byte m_eP2PSessionError;
	}

	// LobbyDataUpdate_t: the lobby whose data changed.
	public struct LobbyDataUpdate_t
	{
		public ulong m_ulSteamIDLobby;
	}

	// LobbyInvite_t: inviting user, lobby.
	public struct LobbyInvite_t
	{
		public ulong m_ulSteamIDUser;

		public ulong m_ulSteamIDLobby;
	}

	// LobbyMatchList_t as a callback (the count is on LobbyListResult).
	public struct LobbyMatchList_t
	{
	}
}
