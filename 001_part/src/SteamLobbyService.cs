using System;
using Steamworks;

public static class SteamLobbyService
{
	private static Action onReady;

	private static CallbackHandle<LobbyEnteredResult> joinRequestedCallback;

	private static CallbackHandle<vr> lobbyEnterCallback;

	private static CallbackHandle<GameErrorResult> lobbyDataUpdateCallback;

	private static CallbackHandle<tj> lobbyChatUpdateCallback;

	private static CallbackHandle<vt> lobbyMatchListCallback;

	private static CSteamID lobbyId;

	public static void RegisterCallbacks()
	{
		joinRequestedCallback = CallbackHandle<LobbyEnteredResult>.fxo(OnGameLobbyJoinRequested);
		lobbyEnterCallback = CallbackHandle<vr>.fxo(OnLobbyEnter);
		lobbyDataUpdateCallback = CallbackHandle<GameErrorResult>.fxo(OnLobbyDataUpdate);
		lobbyChatUpdateCallback = CallbackHandle<tj>.fxo(OnLobbyChatUpdate);
		lobbyMatchListCallback = CallbackHandle<vt>.fxo(OnLobbyMatchList);
	}

	public static void SetOnReady(Action callback)
	{
		onReady = callback;
	}

	private static void OnGameLobbyJoinRequested(LobbyEnteredResult result)
	{
		lobbyId = CSteamID.gew(result.drk);
		LobbyClient.Join(lobbyId);
		CSteamID owner = se.fjc(lobbyId);
		bool isOwner = CSteamID.geu(sq.fth(), owner);
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gwx("WA=="),
			504,
			StringDecoder.gwx(""),
			result.drk,
			StringDecoder.gwx("Iy0tIA=="),
			result.drm,
			StringDecoder.gwx("Iy0tIA=="),
			result.drn.ToString(),
			StringDecoder.gwx("Iy0tIA=="),
			result.dro,
			StringDecoder.gwx("Iy0tIA=="),
			isOwner.ToString()
		}));
		if (isOwner)
		{
			return;
		}
		onReady();
	}

	private static void OnLobbyEnter(vr result)
	{
		UnityEngine.Debug.LogError(StringDecoder.gwy("NQ==") + result.drk + StringDecoder.gwy(""));
	}

	private static void OnLobbyDataUpdate(GameErrorResult result)
	{
		UnityEngine.Debug.LogError(StringDecoder.gwz("pQ==") + result.dnj + StringDecoder.gwz(""));
		se.JoinLobby(result.dnj);
	}

	private static void OnLobbyChatUpdate(tj result)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxa("cg=="),
			result.dns,
			StringDecoder.gxa("... "),
			result.dnk
		}));
	}

	private static void OnLobbyMatchList(vt result)
	{
	}

	public static void LeaveLobby()
	{
		se.LeaveLobby(lobbyId);
		LobbyClient.Leave();
	}
}
