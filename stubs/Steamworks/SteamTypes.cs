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

		// The id for a 64-bit number (Steamworks.NET's explicit conversion).
		public static CSteamID gew(ulong id) => new CSteamID(id);

		// Equality (Steamworks.NET's ==).
		public static bool geu(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;

		// IsValid: not Nil.
		public bool get() => this.m_SteamID != 0UL;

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

	// EP2PSessionError.
	public enum bbu
	{
		k_EP2PSessionErrorDestinationNotLoggedIn = 3
	}

	// EChatMemberStateChange.
	public enum bbp
	{
		k_EChatMemberStateChangeEntered = 1,
		k_EChatMemberStateChangeLeft = 2
	}

	// LobbyCreated_t: result, lobby id.
	public struct LobbyCreatedResult
	{
		public ResultCode dmx;

		public ulong drk;
	}

	// LobbyMatchList_t: number of lobbies found.
	public struct LobbyListResult
	{
		public uint dry;
	}

	// LobbyEnter_t: lobby id, chat permissions, locked, enter response (1 = success, 2 = does not exist, 3 = not allowed, 4 = full).
	public struct LobbyEnteredResult
	{
		public ulong drk;

		public uint drm;

		public bool drn;

		public uint dro;
	}

	// LobbyChatUpdate_t: lobby id, user changed, user making the change, state change (bbp).
	public struct LobbyDataUpdateResult
	{
		public ulong drk;

		public ulong drq;

		public ulong drr;

		public uint drs;
	}

	// GameLobbyJoinRequested_t: the lobby the local user was asked to join.
	public struct GameErrorResult
	{
		public CSteamID dnj;
	}

	// A lobby chat error about a remote user; nothing in this Steam causes one, so it is never raised.
	public struct LobbyChatErrorResult
	{
		public CSteamID dtd;
	}

	// P2PSessionConnectFail_t: remote user, error (bbu).
	public struct LobbyJoinRequestResult
	{
		public CSteamID dtd;

		public byte dte;
	}

	// LobbyDataUpdate_t: the lobby whose data changed.
	public struct vr
	{
		public ulong drk;
	}

	// LobbyInvite_t: inviting user, lobby.
	public struct tj
	{
		public ulong dns;

		public ulong dnk;
	}

	// LobbyMatchList_t as a callback (the count is on LobbyListResult).
	public struct vt
	{
	}
}
