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
		lobbyCreatedResult = CallResultHandle<LobbyCreatedResult>.fya(OnLobbyCreated);
		lobbyChatUpdateCallback = CallbackHandle<LobbyDataUpdateResult>.fxo(OnLobbyChatUpdate);
		joinRequestedCallback = CallbackHandle<LobbyEnteredResult>.fxo(OnGameLobbyJoinRequested);
		state = LobbyState.Idle;
	}

	public static void CreateLobby(Action onFull)
	{
		SteamAPICall_t call = se.CreateLobby(LobbyType.FriendsOnly, 2);
		lobbyCreatedResult.fyb(call, null);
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
		onLobbyFull = onFull;
	}

	private static void OnLobbyCreated(LobbyCreatedResult result, bool ioFailure)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxc("Mw=="),
			513,
			StringDecoder.gxc(""),
			result.dmx,
			StringDecoder.gxc("SC0tIA=="),
			result.drk
		}));
		if (result.dmx == ResultCode.OK)
		{
			lobbyId = CSteamID.gew(result.drk);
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
		rq.epf(lobbyId);
	}

	private static void OnLobbyChatUpdate(LobbyDataUpdateResult result)
	{
		UnityEngine.Debug.LogError(string.Concat(new object[]
		{
			StringDecoder.gxe("Jw=="),
			506,
			StringDecoder.gxe("XC0gTG9iYnlDaGF0VXBkYXRlXSAtIA=="),
			result.drk,
			StringDecoder.gxe("XC0tIA=="),
			result.drq,
			StringDecoder.gxe("XC0tIA=="),
			result.drr,
			StringDecoder.gxe("XC0tIA=="),
			(bbp)(int)result.drs
		}));
		CSteamID owner = se.fjc(lobbyId);
		if (CSteamID.geu(sq.fth(), owner))
		{
			if (lobbyId.m_SteamID != result.drk)
			{
				return;
			}
			int numLobbyMembers = se.fik(lobbyId);
			for (int i = 0; i < numLobbyMembers; i++)
			{
				CSteamID lobbyMemberByIndex = se.fil(lobbyId, i);
				string personaName = rq.eof(lobbyMemberByIndex);
				UnityEngine.Debug.LogErrorFormat(StringDecoder.gxe("Member:{0}... -  {1}"), new object[] { i, personaName });
			}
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
			result.drk,
			StringDecoder.gxf("HC0tIA=="),
			result.drm,
			StringDecoder.gxf("HC0tIA=="),
			result.drn.ToString(),
			StringDecoder.gxf("HC0tIA=="),
			result.dro
		}));
		LobbyClient.Join(CSteamID.gew(result.drk));
	}

	public static void LeaveLobby()
	{
		se.LeaveLobby(lobbyId);
		LobbyClient.Leave();
		state = LobbyState.LobbyLeft;
	}
}
