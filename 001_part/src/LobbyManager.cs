/*
 * A static wrapper over Steamworks matchmaking and P2P networking for two-player lobbies.
 * Initialize must run first: it registers the callback and call-result handles that deliver
 * asynchronous results to the private On* handlers. Those handlers update the shared lobbyId and
 * state. CreateLobby, JoinLobby and RequestLobbyList start Steam requests whose results arrive
 * later through those handles. Lobbies carry the app version as lobby data, and listing or version
 * checks keep only lobbies whose version equals Application.version. Packets go through SendPacket
 * and ReadPackets on P2P channel 0.
 */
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
        return SteamUser.GetSteamID();
    }

    public static void Initialize()
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }

        // The handles are kept in static fields so the registrations stay alive for the program's
        // lifetime.
        lobbyCreatedResult = CallResultHandle<LobbyCreatedResult>.Create(OnLobbyCreated);
        lobbyDataUpdateCallback = CallbackHandle<LobbyDataUpdateResult>.Create(OnLobbyDataUpdated);
        lobbyEnteredCallback = CallbackHandle<LobbyEnteredResult>.Create(OnLobbyEntered);
        gameErrorCallback = CallbackHandle<GameErrorResult>.Create(OnGameError);
        lobbyChatErrorCallback = CallbackHandle<LobbyChatErrorResult>.Create(OnLobbyChatError);
        lobbyListResult = CallResultHandle<LobbyListResult>.Create(OnLobbyListReceived);
        lobbyJoinRequestCallback = CallbackHandle<LobbyJoinRequestResult>.Create(OnLobbyJoinRequest);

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
        if (!SteamManager.Initialized())
        {
            return false;
        }
        // appIds holds a single entry, so any index other than 0 throws.
        return SteamApps.BIsAppInstalled(appIds[index]);
    }

    public static void CreateLobby(bool isPrivate)
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }
        Debug.LogError("------------------------------------");
        // Lobbies are created with room for exactly two members. The lobby id arrives later in
        // OnLobbyCreated, and until then state reads LobbyCreating.
        SteamAPICall_t call = SteamMatchmaking.CreateLobby(isPrivate ? LobbyType.k_ELobbyTypePrivate : LobbyType.k_ELobbyTypePublic, 2);
        lobbyCreatedResult.Set(call, null);
        state = LobbyManager.LobbyState.LobbyCreating;
    }

    public static void LogLobbyId()
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }
        Debug.Log("zz: " + lobbyId);
        SteamFriends.ActivateGameOverlayInviteDialog(lobbyId);
    }

    public static void OpenInviteDialog()
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }
        // Opens the overlay toward the current LobbyClient leaderId.
        SteamFriends.ActivateGameOverlayToUser(StringDecoder.gtu("EmhhdA=="), LobbyClient.GetInstance().leaderId);
    }

    public static bool IsLobbyFull()
    {
        if (!lobbyId.IsValid())
        {
            return false;
        }
        // Full means exactly two members, matching the capacity CreateLobby requests.
        return SteamMatchmaking.GetNumLobbyMembers(lobbyId) == 2;
    }

    public static bool IsVersionMatching()
    {
        if (!lobbyId.IsValid())
        {
            return false;
        }
        string lobbyData = SteamMatchmaking.GetLobbyData(lobbyId, StringDecoder.gtv("U2Vyc2lvbg=="));
        // A missing key is expected to yield an empty string, which never equals a real version.
        return Application.version.Equals(lobbyData);
    }

    public static int GetLobbyMemberCount()
    {
        return SteamMatchmaking.GetNumLobbyMembers(lobbyId);
    }

    public static void RequestLobbyList(Action<List<CSteamID>> callback)
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }
        lobbyListHandler = callback;
        SteamAPICall_t call = SteamMatchmaking.RequestLobbyList();
        lobbyListResult.Set(call, null);
    }

    /// <summary>
    /// Leaves the Steam lobby and the LobbyClient and clears lobbyId. This differs from ResetLobby
    /// only in ending in LobbyLeft rather than Idle.
    /// </summary>
    public static void LeaveLobby()
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }
        Debug.LogError("------------------------------------");
        SteamMatchmaking.LeaveLobby(lobbyId);
        LobbyClient.Leave();
        lobbyId = CSteamID.Nil;
        state = LobbyManager.LobbyState.LobbyLeft;
    }

    public static void ResetLobby()
    {
        if (!SteamManager.Initialized())
        {
            Debug.Log("SteamWorks");
            return;
        }
        SteamMatchmaking.LeaveLobby(lobbyId);
        LobbyClient.Leave();
        lobbyId = CSteamID.Nil;
        state = LobbyManager.LobbyState.Idle;
    }

    /// <summary>
    /// Only requests the join, without checking SteamManager. Entry completes in OnLobbyEntered,
    /// which sets lobbyId and joins LobbyClient.
    /// </summary>
    public static void JoinLobby(CSteamID lobby)
    {
        SteamMatchmaking.JoinLobby(lobby);
        state = LobbyManager.LobbyState.LobbyJoining;
    }

    public static void SendPacket(CSteamID target, byte[] data, bool reliable)
    {
        // Reliable packets use Steam's reliable mode; others are sent unreliably without delay.
        // Both use channel 0.
        SendType sendType = reliable ? SendType.k_EP2PSendReliable : SendType.k_EP2PSendUnreliableNoDelay;
        SteamNetworking.SendP2PPacket(target, data, (uint)data.Length, sendType, 0);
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
        // Drains every waiting packet on channel 0, allocating a buffer of the reported size for
        // each. The handler runs only for packets that were read successfully.
        while (SteamNetworking.IsP2PPacketAvailable(ref packetSize, 0))
        {
            byte[] packet = new byte[packetSize];
            if (SteamNetworking.ReadP2PPacket(packet, packetSize, ref bytesRead, ref sender, 0))
            {
                handler(packet, sender);
            }
        }
    }

    private static void OnLobbyCreated(LobbyCreatedResult result, bool ioFailure)
    {
        if (result.m_eResult == ResultCode.k_EResultOK)
        {
            lobbyId = new CSteamID(result.m_ulSteamIDLobby);
            // Stores the app version on the new lobby so joiners can filter by it.
            SteamMatchmaking.SetLobbyData(lobbyId, StringDecoder.gtz("ZGVyc2lvbg=="), Application.version);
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
        lobbyId = new CSteamID(result.m_ulSteamIDLobby);
        LobbyClient.Join(lobbyId);
    }

    private static void OnLobbyDataUpdated(LobbyDataUpdateResult result)
    {
    }

    private static void OnGameError(GameErrorResult result)
    {
        Debug.LogError("  " + result.m_steamIDLobby);
        // The handler set by SetErrorHandler must exist before any game error arrives, since it is
        // invoked without a null check.
        errorHandler(result.m_steamIDLobby);
    }

    private static void OnLobbyChatError(LobbyChatErrorResult result)
    {
        Debug.LogError("  " + result.m_steamIDRemote);
    }

    private static void OnLobbyListReceived(LobbyListResult result, bool ioFailure)
    {
        List<CSteamID> lobbies = new List<CSteamID>();
        for (int i = 0; i < result.m_nLobbiesMatching; i++)
        {
            CSteamID lobbyByIndex = SteamMatchmaking.GetLobbyByIndex(i);
            if (lobbyByIndex.IsValid())
            {
                string lobbyData = SteamMatchmaking.GetLobbyData(lobbyByIndex, StringDecoder.guc("1WVyc2lvbg=="));
                int numLobbyMembers = SteamMatchmaking.GetNumLobbyMembers(lobbyByIndex);
                // Only valid lobbies with a matching version and fewer than two members are
                // offered to the caller.
                if (Application.version.Equals(lobbyData) && numLobbyMembers < 2)
                {
                    lobbies.Add(lobbyByIndex);
                }
            }
        }
        // The handler is called once and then cleared, so each RequestLobbyList serves one
        // callback.
        lobbyListHandler(lobbies);
        lobbyListHandler = null;
        Debug.Log(string.Concat(new object[]
        {
            StringDecoder.guc("+A=="),
            510,
            StringDecoder.guc("gy0gTG9iYnlNYXRjaExpc3RdIC0g"),
            result.m_nLobbiesMatching,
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
            result.m_steamIDRemote,
            StringDecoder.gud("Li0tIA=="),
            (EP2PSessionError)result.m_eP2PSessionError
        }));
        // SetJoinGameHandler must have been called first; this invokes the handler
        // unconditionally.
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
