using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public static partial class LobbyManager
{
    public static LobbyManager.LobbyState GetState() {
        return state;
    }
    public static CSteamID GetLobbyId() {
        return lobbyId;
    }
    public static CSteamID GetLocalUserId() {
        return sq.fth();
    }

    public static void Initialize()
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }

        lobbyCreatedResult = CallResultHandle<LobbyCreatedResult>.fya(OnLobbyCreated);
        lobbyDataUpdateCallback = CallbackHandle<LobbyDataUpdateResult>.fxo(OnLobbyDataUpdated);
        lobbyEnteredCallback = CallbackHandle<LobbyEnteredResult>.fxo(OnLobbyEntered);
        gameErrorCallback = CallbackHandle<GameErrorResult>.fxo(OnGameError);
        lobbyChatErrorCallback = CallbackHandle<LobbyChatErrorResult>.fxo(OnLobbyChatError);
        lobbyListResult = CallResultHandle<LobbyListResult>.fya(OnLobbyListReceived);
        lobbyJoinRequestCallback = CallbackHandle<LobbyJoinRequestResult>.fxo(OnLobbyJoinRequest);

        state = LobbyManager.LobbyState.Idle;
    }

    public static void SetErrorHandler(Action<CSteamID> handler)
    {
        errorHandler = handler;
    }

    public static void SetJoinGameHandler(Action handler)
    {
        joinGameHandler = handler;
    }

    public static bool IsAppInstalled(int index)
    {
        if (!SteamManager.cnh())
        {
            return false;
        }
        return rs.ess(appIds[index]);
    }

    public static void CreateLobby(bool isPrivate)
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }
        Debug.LogError("------------------------------------");
        SteamAPICall_t call = se.CreateLobby(isPrivate ? LobbyType.k_ELobbyTypePrivate : LobbyType.k_ELobbyTypePublic, 2);
        lobbyCreatedResult.fyb(call, null);
        state = LobbyManager.LobbyState.LobbyCreating;
    }

    public static void LogLobbyId()
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }
        Debug.Log("zz: " + lobbyId);
        rq.epf(lobbyId);
    }

    public static void OpenInviteDialog()
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }
        rq.epb(StringDecoder.gtu("EmhhdA=="), LobbyClient.GetInstance().leaderId);
    }

    public static bool IsLobbyFull()
    {
        if (!lobbyId.@get())
        {
            return false;
        }
        return se.fik(lobbyId) == 2;
    }

    public static bool IsVersionMatching()
    {
        if (!lobbyId.@get())
        {
            return false;
        }
        string lobbyData = se.fim(lobbyId, StringDecoder.gtv("U2Vyc2lvbg=="));
        return Application.version.Equals(lobbyData);
    }

    public static int GetLobbyMemberCount()
    {
        return se.fik(lobbyId);
    }

    public static void RequestLobbyList(Action<List<CSteamID>> callback)
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }
        lobbyListHandler = callback;
        SteamAPICall_t call = se.fia();
        lobbyListResult.fyb(call, null);
    }

    public static void LeaveLobby()
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }
        Debug.LogError("------------------------------------");
        se.LeaveLobby(lobbyId);
        LobbyClient.Leave();
        lobbyId = CSteamID.Nil;
        state = LobbyManager.LobbyState.LobbyLeft;
    }

    public static void ResetLobby()
    {
        if (!SteamManager.cnh())
        {
            Debug.Log("SteamWorks");
            return;
        }
        se.LeaveLobby(lobbyId);
        LobbyClient.Leave();
        lobbyId = CSteamID.Nil;
        state = LobbyManager.LobbyState.Idle;
    }

    public static void JoinLobby(CSteamID lobby)
    {
        se.JoinLobby(lobby);
        state = LobbyManager.LobbyState.LobbyJoining;
    }

    public static void SendPacket(CSteamID target, byte[] data, bool reliable)
    {
        SendType sendType = reliable ? SendType.k_EP2PSendReliable : SendType.k_EP2PSendUnreliableNoDelay;
        sk.fml(target, data, (uint)data.Length, sendType, 0);
    }

    public static void BroadcastPacket(List<CSteamID> targets, byte[] data, bool reliable)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            SendPacket(targets[i], data, reliable);
        }
    }

    public static void ReadPackets(Action<byte[], CSteamID> handler)
    {
        uint packetSize = 0;
        uint bytesRead = 0;
        CSteamID sender = default(CSteamID);
        while (sk.fmm(ref packetSize, 0))
        {
            byte[] packet = new byte[packetSize];
            if (sk.fmn(packet, packetSize, ref bytesRead, ref sender, 0))
            {
                handler(packet, sender);
            }
        }
    }

    private static void OnLobbyCreated(LobbyCreatedResult result, bool ioFailure)
    {
        if (result.dmx == ResultCode.k_EResultOK)
        {
            lobbyId = CSteamID.gew(result.drk);
            se.fin(lobbyId, StringDecoder.gtz("ZGVyc2lvbg=="), Application.version);
            state = LobbyManager.LobbyState.LobbyCreateSuccess;
        }
        else
        {
            state = LobbyManager.LobbyState.LobbyCreateFailed;
        }
    }

    private static void OnLobbyEntered(LobbyEnteredResult result)
    {
        state = LobbyManager.LobbyState.LobbyEntered;
        lobbyId = CSteamID.gew(result.drk);
        LobbyClient.Join(lobbyId);
    }

    private static void OnLobbyDataUpdated(LobbyDataUpdateResult result)
    {
    }

    private static void OnGameError(GameErrorResult result)
    {
        Debug.LogError("  " + result.dnj);
        errorHandler(result.dnj);
    }

    private static void OnLobbyChatError(LobbyChatErrorResult result)
    {
        Debug.LogError("  " + result.dtd);
    }

    private static void OnLobbyListReceived(LobbyListResult result, bool ioFailure)
    {
        List<CSteamID> lobbies = new List<CSteamID>();
        for (int i = 0; i < result.dry; i++)
        {
            CSteamID lobbyByIndex = se.fii(i);
            if (lobbyByIndex.@get())
            {
                string lobbyData = se.fim(lobbyByIndex, StringDecoder.guc("1WVyc2lvbg=="));
                int numLobbyMembers = se.fik(lobbyByIndex);
                if (Application.version.Equals(lobbyData) && numLobbyMembers < 2)
                {
                    lobbies.Add(lobbyByIndex);
                }
            }
        }
        lobbyListHandler(lobbies);
        lobbyListHandler = null;
        Debug.Log(string.Concat(new object[]
        {
            StringDecoder.guc("+A=="),
            510,
            StringDecoder.guc("gy0gTG9iYnlNYXRjaExpc3RdIC0g"),
            result.dry,
            StringDecoder.guc("gw=="),
            ioFailure.ToString()
        }));
    }

    private static void OnLobbyJoinRequest(LobbyJoinRequestResult result)
    {
        Debug.Log(string.Concat(new object[]
        {
            StringDecoder.gud("VQ=="),
            1203,
            "]  P2P : ",
            result.dtd,
            StringDecoder.gud("Li0tIA=="),
            (bbu)result.dte
        }));
        joinGameHandler();
    }

    private static readonly AppId_t[] appIds = new AppId_t[]
    {
        AppId_t.Invalid
    };

    private static Action<CSteamID> errorHandler;

    private static CSteamID lobbyId;

    private static CallResultHandle<LobbyCreatedResult> lobbyCreatedResult;

    private static CallbackHandle<LobbyDataUpdateResult> lobbyDataUpdateCallback;

    private static CallbackHandle<LobbyEnteredResult> lobbyEnteredCallback;

    private static CallbackHandle<GameErrorResult> gameErrorCallback;

    private static CallbackHandle<LobbyChatErrorResult> lobbyChatErrorCallback;

    private static CallbackHandle<LobbyJoinRequestResult> lobbyJoinRequestCallback;

    private static CallResultHandle<LobbyListResult> lobbyListResult;

    private static Action joinGameHandler;

    private static Action<List<CSteamID>> lobbyListHandler;
}
