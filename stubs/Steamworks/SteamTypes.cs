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

		/// <summary>The id for a 64-bit number (Steamworks.NET's explicit conversion).</summary>
		public static CSteamID gew(ulong id) => new CSteamID(id);

		/// <summary>Equality (Steamworks.NET's ==).</summary>
		public static bool geu(CSteamID a, CSteamID b) => a.m_SteamID == b.m_SteamID;

		/// <summary>IsValid: not Nil.</summary>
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
		public static readonly AppId_t Invalid = new AppId_t(0U);

		public uint m_AppId;

		public AppId_t(uint value)
		{
			this.m_AppId = value;
		}

		public override string ToString() => this.m_AppId.ToString();
	}

	/// <summary>ELobbyType, with the two spellings the game uses.</summary>
	public enum LobbyType
	{
		k_ELobbyTypePrivate = 0,
		FriendsOnly = 1,
		Public = 2,
		k_ELobbyTypePublic = 2
	}

	/// <summary>EResult, with the two spellings of OK the game uses.</summary>
	public enum ResultCode
	{
		OK = 1,
		k_EResultOK = 1,
		Fail = 2,
		NoConnection = 3
	}

	/// <summary>EP2PSend.</summary>
	public enum SendType
	{
		k_EP2PSendUnreliableNoDelay = 1,
		k_EP2PSendReliable = 2
	}

	/// <summary>EP2PSessionError.</summary>
	public enum bbu
	{
		k_EP2PSessionErrorNone = 0,
		k_EP2PSessionErrorNotRunningApp = 1,
		k_EP2PSessionErrorNoRightsToApp = 2,
		k_EP2PSessionErrorDestinationNotLoggedIn = 3,
		k_EP2PSessionErrorTimeout = 4
	}

	/// <summary>EChatMemberStateChange.</summary>
	[Flags]
	public enum bbp
	{
		k_EChatMemberStateChangeEntered = 1,
		k_EChatMemberStateChangeLeft = 2,
		k_EChatMemberStateChangeDisconnected = 4,
		k_EChatMemberStateChangeKicked = 8,
		k_EChatMemberStateChangeBanned = 16
	}

	/// <summary>LobbyCreated_t: result, lobby id.</summary>
	public struct LobbyCreatedResult
	{
		public ResultCode dmx;

		public ulong drk;
	}

	/// <summary>LobbyMatchList_t: number of lobbies found.</summary>
	public struct LobbyListResult
	{
		public uint dry;
	}

	/// <summary>LobbyEnter_t: lobby id, chat permissions, locked, enter response (1 = success, 2 = does not exist, 3 = not allowed, 4 = full).</summary>
	public struct LobbyEnteredResult
	{
		public ulong drk;

		public uint drm;

		public bool drn;

		public uint dro;
	}

	/// <summary>LobbyChatUpdate_t: lobby id, user changed, user making the change, state change (bbp).</summary>
	public struct LobbyDataUpdateResult
	{
		public ulong drk;

		public ulong drq;

		public ulong drr;

		public uint drs;
	}

	/// <summary>GameLobbyJoinRequested_t: the lobby the local user was asked to join.</summary>
	public struct GameErrorResult
	{
		public CSteamID dnj;
	}

	/// <summary>P2PSessionRequest_t: the remote user that opened a P2P session.</summary>
	public struct LobbyChatErrorResult
	{
		public CSteamID dtd;
	}

	/// <summary>P2PSessionConnectFail_t: remote user, error (bbu).</summary>
	public struct LobbyJoinRequestResult
	{
		public CSteamID dtd;

		public byte dte;
	}

	/// <summary>LobbyDataUpdate_t: the lobby whose data changed.</summary>
	public struct vr
	{
		public ulong drk;
	}

	/// <summary>LobbyInvite_t: inviting user, lobby.</summary>
	public struct tj
	{
		public ulong dns;

		public ulong dnk;
	}

	/// <summary>LobbyMatchList_t as a callback (the count is on LobbyListResult).</summary>
	public struct vt
	{
	}
}
