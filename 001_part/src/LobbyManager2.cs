/*
 * Hosts a two-player, friends-only Steam lobby. CreateLobby sends the request, and OnLobbyCreated
 * stores the lobby id and opens the invite overlay. After that, each update callback seen by the
 * owner counts the members and calls the stored onLobbyFull action when there are two.
 * Lobby-entered results hand the lobby to LobbyClient. Initialize must run before CreateLobby,
 * because CreateLobby uses the call-result handle that Initialize creates.
 */
using System;
using Steamworks;

public static partial class LobbyManager2
{
	private static Action onLobbyFull;

	private static CallResultHandle<LobbyCreatedResult> lobbyCreatedResult;

	private static CallbackHandle<LobbyDataUpdateResult> lobbyChatUpdateCallback;

	private static CallbackHandle<LobbyEnteredResult> joinRequestedCallback;

	private static CSteamID lobbyId;

	public static LobbyState State => state;

	public static void Initialize()
	{
		lobbyCreatedResult = CallResultHandle<LobbyCreatedResult>.Create(OnLobbyCreated);
		lobbyChatUpdateCallback = CallbackHandle<LobbyDataUpdateResult>.Create(OnLobbyChatUpdate);
		joinRequestedCallback = CallbackHandle<LobbyEnteredResult>.Create(OnGameLobbyJoinRequested);
		state = LobbyState.Idle;
	}

	public static void CreateLobby(Action onFull)
	{
		// The member limit of 2 is the same count that OnLobbyChatUpdate compares against to
		// decide the lobby is full.
		SteamAPICall_t call = SteamMatchmaking.CreateLobby(LobbyType.FriendsOnly, 2);
		// Binds the pending call so that OnLobbyCreated runs when Steam completes it.
		lobbyCreatedResult.Set(call, null);
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxb("CreateLobby- "),
			LobbyType.Public,
			StringDecoder.gxb("YiA="),
			1,
			StringDecoder.gxb("ZyA6IA=="),
			call
		}));
		state = LobbyState.LobbyCreating;
		// onFull must be non-null, because OnLobbyChatUpdate invokes it directly once the lobby
		// holds two members.
		onLobbyFull = onFull;
	}

	private static void OnLobbyCreated(LobbyCreatedResult result, bool ioFailure)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxc("Mw=="),
			513,
			StringDecoder.gxc(""),
			result.m_eResult,
			StringDecoder.gxc("SC0tIA=="),
			result.m_ulSteamIDLobby
		}));
		// Only an OK result records the lobby id; on failure lobbyId keeps its earlier value,
		// which OpenInviteDialog and LeaveLobby would still use.
		if (result.m_eResult == ResultCode.OK)
		{
			lobbyId = new CSteamID(result.m_ulSteamIDLobby);
			state = LobbyState.LobbyCreateSuccessWaitForFriend;
			OpenInviteDialog();
		}
		else
		{
			state = LobbyState.LobbyCreateFailed;
		}
	}

	public static void OpenInviteDialog()
	{
		UnityEngine.Debug.LogError(StringDecoder.gxd("SteamFriends.InviteUserToGame ") + lobbyId);
		SteamFriends.ActivateGameOverlayInviteDialog(lobbyId);
	}

	private static void OnLobbyChatUpdate(LobbyDataUpdateResult result)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxe("Jw=="),
			506,
			StringDecoder.gxe("XC0gTG9iYnlDaGF0VXBkYXRlXSAtIA=="),
			result.m_ulSteamIDLobby,
			StringDecoder.gxe("XC0tIA=="),
			result.m_ulSteamIDUserChanged,
			StringDecoder.gxe("XC0tIA=="),
			result.m_ulSteamIDMakingChange,
			StringDecoder.gxe("XC0tIA=="),
			(EChatMemberStateChange)(int)result.m_rgfChatMemberStateChange
		}));
		// Only the lobby owner acts on the update, and only for its own lobby; other members get
		// no further than the log line.
		CSteamID owner = SteamMatchmaking.GetLobbyOwner(lobbyId);
		if (SteamUser.GetSteamID() == owner)
		{
			if (lobbyId.m_SteamID != result.m_ulSteamIDLobby)
			{
				return;
			}
			int numLobbyMembers = SteamMatchmaking.GetNumLobbyMembers(lobbyId);
			for (int i = 0; i < numLobbyMembers; i++)
			{
				CSteamID lobbyMemberByIndex = SteamMatchmaking.GetLobbyMemberByIndex(lobbyId, i);
				string personaName = SteamFriends.GetFriendPersonaName(lobbyMemberByIndex);
				UnityEngine.Debug.LogErrorFormat(StringDecoder.gxe("Member:{0}... -  {1}"), new object[] { i, personaName });
			}
			// This is checked on every update, so onLobbyFull runs again for any later update
			// while two members remain.
			if (numLobbyMembers == 2)
			{
				onLobbyFull();
			}
		}
	}

	private static void OnGameLobbyJoinRequested(LobbyEnteredResult result)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxf("Zw=="),
			504,
			StringDecoder.gxf(""),
			result.m_ulSteamIDLobby,
			StringDecoder.gxf("HC0tIA=="),
			result.m_rgfChatPermissions,
			StringDecoder.gxf("HC0tIA=="),
			result.m_bLocked.ToString(),
			StringDecoder.gxf("HC0tIA=="),
			result.m_EChatRoomEnterResponse
		}));
		// Joining is delegated to LobbyClient, using the lobby id carried by the entered result.
		LobbyClient.Join(new CSteamID(result.m_ulSteamIDLobby));
	}

	public static void LeaveLobby()
	{
		SteamMatchmaking.LeaveLobby(lobbyId);
		LobbyClient.Leave();
		// lobbyId is not cleared here, so a later OpenInviteDialog still targets the lobby that
		// was left.
		state = LobbyState.LobbyLeft;
	}
}
