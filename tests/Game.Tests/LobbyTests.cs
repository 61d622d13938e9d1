/*
 * Drives LobbyManager, LobbyManager2, SteamLobbyService and ServerStatusDisplay against
 * SteamStandIn inside a TestWorld. SteamStandIn's Remote methods act as other users creating,
 * joining, inviting and sending. PlayerLoop.Frame is run after a front-end call so that its
 * pending Steam callbacks fire before the results are checked. Results are read both through the
 * front end and directly through SteamMatchmaking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Steamworks;
using UnityEngine;
using Xunit;
using LobbyState = LobbyManager.LobbyState;

public class LobbyTests
{
	// The game's three hidden spellings of the version key (set on create, read by IsVersionMatching, read by the list).
	private const string CreatedKey = "ZGVyc2lvbg==", MatchKey = "U2Vyc2lvbg==", ListKey = "1WVyc2lvbg==";

	/// <summary>
	/// Creates a public two-member lobby owned by owner and sets one data key on it as the owner,
	/// so a test chooses which of the three key spellings the lobby carries.
	/// </summary>
	private static CSteamID Hosted(CSteamID owner, string key, string version)
	{
		CSteamID lobby = SteamStandIn.RemoteCreateLobby(owner, LobbyType.Public, 2);
		SteamStandIn.RemoteSetLobbyData(owner, lobby, key, version);
		return lobby;
	}

	[Fact]
	public void CreateLobby_SetsVersion_AndFailsWhenSignedOut()
	{
		using var world = new TestWorld();
		LobbyManager.Initialize();
		LobbyManager2.Initialize();
		// CreateLobby(true) moves the state to LobbyCreating at once. The lobby id and its version
		// data only appear after the next frame delivers the creation callback.
		LobbyManager.CreateLobby(true);
		Assert.Equal(LobbyState.LobbyCreating, LobbyManager.GetState());
		PlayerLoop.Frame();
		CSteamID lobby = LobbyManager.GetLobbyId();
		Assert.Equal(LobbyState.LobbyCreateSuccess, LobbyManager.GetState());
		Assert.Equal(Application.version, SteamMatchmaking.GetLobbyData(lobby, CreatedKey));
		// RemoteJoin returns false: the lobby made by CreateLobby(true) does not admit this newly
		// added user.
		Assert.False(SteamStandIn.RemoteJoin(SteamStandIn.AddUser("Stranger"), lobby));
		// With Steam signed out, both front ends are asked to create a lobby before the same
		// frame, LobbyManager2 with a null callback. After that frame, each one reports
		// LobbyCreateFailed.
		SteamStandIn.LoggedOn = false;
		LobbyManager.CreateLobby(false);
		LobbyManager2.CreateLobby(null);
		PlayerLoop.Frame();
		Assert.Equal(LobbyState.LobbyCreateFailed, LobbyManager.GetState());
		Assert.Equal(LobbyState.LobbyCreateFailed, LobbyManager2.State);
	}

	[Fact]
	public void RequestLobbyList_KeepsOpenLobbiesOfThisVersion()
	{
		using var world = new TestWorld();
		LobbyManager.Initialize();
		CSteamID a = SteamStandIn.AddUser("A"), b = SteamStandIn.AddUser("B");
		// Of the three lobbies only open passes the list. full gains its second member when a
		// joins, and the third carries 0.9 instead of Application.version under ListKey, the
		// spelling the list reads.
		CSteamID open = Hosted(a, ListKey, Application.version), full = Hosted(b, ListKey, Application.version);
		Hosted(a, ListKey, "0.9");
		SteamStandIn.RemoteJoin(a, full);
		List<CSteamID> found = null;
		LobbyManager.RequestLobbyList(list => found = list);
		PlayerLoop.Frame();
		Assert.Equal(new[] { open }, found);
	}

	[Fact]
	public void JoinLobby_CountsMembers_MovesPackets_LeavesAndResets()
	{
		using var world = new TestWorld();
		LobbyManager.Initialize();
		CSteamID host = SteamStandIn.AddUser("Host"), other = SteamStandIn.AddUser("Other");
		CSteamID lobby = Hosted(host, MatchKey, Application.version);
		// JoinLobby reports LobbyJoining until the frame delivers the enter callback.
		LobbyManager.JoinLobby(lobby);
		Assert.Equal(LobbyState.LobbyJoining, LobbyManager.GetState());
		PlayerLoop.Frame();
		Assert.Equal(LobbyState.LobbyEntered, LobbyManager.GetState());
		Assert.Equal(lobby, LobbyManager.GetLobbyId());
		// The host plus the local user make two members, which fills the two-slot lobby.
		Assert.Equal(2, LobbyManager.GetLobbyMemberCount());
		Assert.True(LobbyManager.IsLobbyFull());
		Assert.True(LobbyManager.IsVersionMatching());
		LobbyManager.OpenInviteDialog();
		LobbyManager.LogLobbyId();
		// The two calls leave exactly two overlay records, in this order: the user overlay
		// carrying the host's id, then the invite dialog for the lobby.
		Assert.Equal(new[] { "ActivateGameOverlayToUser EmhhdA== " + host, "ActivateGameOverlayInviteDialog " + lobby }, SteamStandIn.OverlayCalls);
		LobbyManager.SendPacket(host, new byte[] { 1 }, false);
		LobbyManager.BroadcastPacket(new List<CSteamID> { host, other }, new byte[] { 2, 3 }, true);
		// SendPacket with false goes out as UnreliableNoDelay and BroadcastPacket with true as
		// Reliable. The broadcast reaches each listed member once.
		Assert.Equal(new[] { SendType.k_EP2PSendUnreliableNoDelay, SendType.k_EP2PSendReliable }, SteamStandIn.TakeSent(host).Select(p => p.Type));
		Assert.Equal(new byte[] { 2, 3 }, SteamStandIn.TakeSent(other).Single().Data);
		SteamStandIn.RemoteSend(host, LobbyManager.GetLocalUserId(), new byte[] { 4, 5 }, 0);
		SteamStandIn.RemoteSend(other, LobbyManager.GetLocalUserId(), new byte[] { 6 }, 0);
		List<string> read = new List<string>();
		// ReadPackets hands each waiting packet and its sender to the callback, in the order they
		// arrived.
		LobbyManager.ReadPackets((data, from) => read.Add(from + ":" + string.Join(",", data)));
		Assert.Equal(new[] { host + ":4,5", other + ":6" }, read);
		// LeaveLobby removes the local user, so one member remains and the lobby no longer counts
		// as full.
		LobbyManager.LeaveLobby();
		Assert.Equal(LobbyState.LobbyLeft, LobbyManager.GetState());
		Assert.Equal(1, SteamMatchmaking.GetNumLobbyMembers(lobby));
		Assert.False(LobbyManager.IsLobbyFull());
		LobbyManager.JoinLobby(lobby);
		PlayerLoop.Frame();
		// ResetLobby, called after rejoining, also removes the local user (the count is back to
		// one) and returns the state to Idle.
		LobbyManager.ResetLobby();
		Assert.Equal(LobbyState.Idle, LobbyManager.GetState());
		Assert.Equal(1, SteamMatchmaking.GetNumLobbyMembers(lobby));
	}

	[Fact]
	public void LobbyManager_HandsInvitesAndFailedSessionsToItsHandlers()
	{
		using var world = new TestWorld();
		LobbyManager.Initialize();
		CSteamID friend = SteamStandIn.AddUser("Friend"), invitedTo = default;
		CSteamID lobby = SteamStandIn.RemoteCreateLobby(friend, LobbyType.FriendsOnly, 2);
		bool joinGame = false;
		LobbyManager.SetErrorHandler(id => invitedTo = id);
		LobbyManager.SetJoinGameHandler(() => joinGame = true);
		// Both the invite and the send to id 42 are pending before the single frame. After it, the
		// invited lobby's id has reached the handler given to SetErrorHandler, and the join-game
		// handler has run.
		SteamStandIn.RemoteInvite(friend, lobby);
		LobbyManager.SendPacket(new CSteamID(42UL), new byte[] { 1 }, true);
		PlayerLoop.Frame();
		Assert.Equal(lobby, invitedTo);
		Assert.True(joinGame);
	}

	[Fact]
	public void LobbyManager2_InvitesAndCallsOnFullWhenAFriendJoins()
	{
		using var world = new TestWorld();
		SteamManager.Initialized();
		LobbyManager2.Initialize();
		int full = 0;
		// The created lobby waits for a friend and opens the invite overlay. The only recorded
		// overlay call carries the lobby id as its second word, which the next line parses.
		LobbyManager2.CreateLobby(() => full++);
		PlayerLoop.Frame();
		Assert.Equal(LobbyState.LobbyCreateSuccessWaitForFriend, LobbyManager2.State);
		CSteamID lobby = new CSteamID(ulong.Parse(Assert.Single(SteamStandIn.OverlayCalls).Split(' ')[1]));
		CSteamID friend = SteamStandIn.AddUser("Friend");
		Assert.True(SteamStandIn.RemoteJoin(friend, lobby));
		// The friend's join fills the lobby and calls the full callback once; the later leave does
		// not call it again.
		PlayerLoop.Frame();
		SteamStandIn.RemoteLeave(friend, lobby);
		PlayerLoop.Frame();
		Assert.Equal(1, full);
		LobbyManager2.LeaveLobby();
		Assert.Equal(LobbyState.LobbyLeft, LobbyManager2.State);
		// The friend left earlier, so the local user's leave empties the lobby.
		Assert.Equal(0, SteamMatchmaking.GetNumLobbyMembers(lobby));
	}

	[Fact]
	public void SteamLobbyService_JoinsTheInvitingLobby_AndIsReadyOnlyInAnothersLobby()
	{
		using var world = new TestWorld();
		SteamManager.Initialized();
		SteamLobbyService.RegisterCallbacks();
		bool ready = false;
		SteamLobbyService.SetOnReady(() => ready = true);
		// A lobby the local user creates itself does not make the service ready.
		SteamMatchmaking.CreateLobby(LobbyType.FriendsOnly, 2);
		PlayerLoop.Frame();
		Assert.False(ready);
		CSteamID friend = SteamStandIn.AddUser("Friend");
		CSteamID lobby = SteamStandIn.RemoteCreateLobby(friend, LobbyType.FriendsOnly, 2);
		SteamStandIn.RemoteInvite(friend, lobby);
		// Two frames pass between the friend's invite and the check. After them, the service has
		// joined the friend's lobby, which now has two members, and has called the ready handler.
		PlayerLoop.Frames(2);
		Assert.True(ready);
		Assert.Equal(2, SteamMatchmaking.GetNumLobbyMembers(lobby));
		SteamLobbyService.LeaveLobby();
		Assert.Equal(1, SteamMatchmaking.GetNumLobbyMembers(lobby));
	}

	[Fact]
	public void ServerStatusDisplay_ShowsStatusAndRetriesFailedFetch_F1OpensUrl()
	{
		using var world = new TestWorld();
		// Fetching while signed out sets a fixed status text after one frame.
		SteamStandIn.LoggedOn = false;
		ServerStatusDisplay display = new GameObject("Status").AddComponent<ServerStatusDisplay>();
		display.statusText = display.gameObject.AddComponent<TextMesh>();
		display.BeginFetch();
		PlayerLoop.Frame();
		Assert.Equal("JHRlYW0gRXJyb3I=", display.statusText.text);
		SteamStandIn.LoggedOn = true;
		List<string> shown = new List<string>();
		// Once signed on, up to 3000 frames are run, each followed by a one-millisecond sleep so
		// that wall-clock time passes. The loop stops when four text changes have been seen. They
		// must alternate twice between one status string and empty text, so a second request
		// follows the first and the fetch is still not finished.
		for (int i = 0; i < 3000 && shown.Count < 4; i++)
		{
			PlayerLoop.Frame();
			if (shown.LastOrDefault() != display.statusText.text)
			{
				shown.Add(display.statusText.text);
			}
			Thread.Sleep(1);
		}
		Assert.Equal(new[] { "JGVuZGluZyBSZXF1ZXN0Li4uIA==", "", "JGVuZGluZyBSZXF1ZXN0Li4uIA==", "" }, shown);
		Assert.False(display.IsFetchFinished());
		// Holding F1 for a frame records the opened URL in Application.LastOpenedUrl, which must
		// equal the empty string.
		Input.SetKey(KeyCode.F1, true);
		PlayerLoop.Frame();
		Assert.Equal("", Application.LastOpenedUrl);
	}
}
