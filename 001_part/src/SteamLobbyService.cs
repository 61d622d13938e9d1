/*
 * Registers Steam lobby callbacks for the joining side. When a lobby-entered result arrives, it
 * records the lobby and joins it through LobbyClient. If this user is not the owner, it then calls
 * the action given to SetOnReady. The GameErrorResult handler joins the lobby its result names,
 * and the other handlers only log or do nothing. RegisterCallbacks must run before any of this.
 */
using System;
using Steamworks;

public static class SteamLobbyService
{
	private static Action onReady;

	private static CallbackHandle<LobbyEnteredResult> joinRequestedCallback;

	private static CallbackHandle<LobbyDataUpdate_t> lobbyEnterCallback;

	private static CallbackHandle<GameErrorResult> lobbyDataUpdateCallback;

	private static CallbackHandle<LobbyInvite_t> lobbyChatUpdateCallback;

	private static CallbackHandle<LobbyMatchList_t> lobbyMatchListCallback;

	private static CSteamID lobbyId;

	public static void RegisterCallbacks()
	{
		joinRequestedCallback = CallbackHandle<LobbyEnteredResult>.Create(OnGameLobbyJoinRequested);
		lobbyEnterCallback = CallbackHandle<LobbyDataUpdate_t>.Create(OnLobbyEnter);
		lobbyDataUpdateCallback = CallbackHandle<GameErrorResult>.Create(OnLobbyDataUpdate);
		lobbyChatUpdateCallback = CallbackHandle<LobbyInvite_t>.Create(OnLobbyChatUpdate);
		lobbyMatchListCallback = CallbackHandle<LobbyMatchList_t>.Create(OnLobbyMatchList);
	}

	/// <summary>
	/// Must be called before a non-owner join result arrives, because OnGameLobbyJoinRequested
	/// invokes onReady directly.
	/// </summary>
	public static void SetOnReady(Action callback)
	{
		onReady = callback;
	}

	private static void OnGameLobbyJoinRequested(LobbyEnteredResult result)
	{
		// Every entered result overwrites lobbyId, so LeaveLobby always leaves the most recent
		// lobby.
		lobbyId = new CSteamID(result.m_ulSteamIDLobby);
		LobbyClient.Join(lobbyId);
		CSteamID owner = SteamMatchmaking.GetLobbyOwner(lobbyId);
		// Owners return early below, so only a non-owner member signals ready.
		bool isOwner = SteamUser.GetSteamID() == owner;
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gwx("WA=="),
			504,
			StringDecoder.gwx(""),
			result.m_ulSteamIDLobby,
			StringDecoder.gwx("Iy0tIA=="),
			result.m_rgfChatPermissions,
			StringDecoder.gwx("Iy0tIA=="),
			result.m_bLocked.ToString(),
			StringDecoder.gwx("Iy0tIA=="),
			result.m_EChatRoomEnterResponse,
			StringDecoder.gwx("Iy0tIA=="),
			isOwner.ToString()
		}));
		if (isOwner)
		{
			return;
		}
		onReady();
	}

	private static void OnLobbyEnter(LobbyDataUpdate_t result)
	{
		UnityEngine.Debug.LogError(StringDecoder.gwy("NQ==") + result.m_ulSteamIDLobby + StringDecoder.gwy(""));
	}

	private static void OnLobbyDataUpdate(GameErrorResult result)
	{
		UnityEngine.Debug.LogError(StringDecoder.gwz("pQ==") + result.m_steamIDLobby + StringDecoder.gwz(""));
		// Unlike the other logging handlers, this one acts: it asks Steam to join the lobby named
		// in the result.
		SteamMatchmaking.JoinLobby(result.m_steamIDLobby);
	}

	private static void OnLobbyChatUpdate(LobbyInvite_t result)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxa("cg=="),
			result.m_ulSteamIDUser,
			StringDecoder.gxa("... "),
			result.m_ulSteamIDLobby
		}));
	}

	private static void OnLobbyMatchList(LobbyMatchList_t result)
	{
	}

	public static void LeaveLobby()
	{
		// Leaves the last recorded lobbyId, or the default id if no lobby was ever entered.
		SteamMatchmaking.LeaveLobby(lobbyId);
		LobbyClient.Leave();
	}
}
