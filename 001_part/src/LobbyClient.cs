using System;
using Steamworks;

/// <summary>
/// The lobby a session plays in: the local user, the leader (host, who runs the simulation) and
/// the members. The game's lobby front ends join the Steam lobby they enter (its members are read
/// from Steam as they come and go); a local session (no Steam lobby) has only the local user, who
/// leads it.
/// </summary>
public class LobbyClient
{
	private static LobbyClient instance;

	public CSteamID leaderId;

	public CSteamID localId;

	private CSteamID lobby;

	public static LobbyClient GetInstance()
	{
		return LobbyClient.instance;
	}

	/// <summary>
	/// Session in the given Steam lobby: its owner leads, every lobby member takes part.
	/// </summary>
	public static LobbyClient Join(CSteamID lobby)
	{
		LobbyClient client = new LobbyClient();
		client.localId = SteamUser.GetSteamID();
		client.leaderId = SteamMatchmaking.GetLobbyOwner(lobby);
		client.lobby = lobby;
		LobbyClient.instance = client;
		return client;
	}

	/// <summary>
	/// Session without a lobby: both players sit at this machine.
	/// </summary>
	public static LobbyClient CreateLocal(ulong localUser)
	{
		LobbyClient client = new LobbyClient();
		client.localId = new CSteamID(localUser);
		client.leaderId = client.localId;
		LobbyClient.instance = client;
		return client;
	}

	public static void Leave()
	{
		LobbyClient.instance = null;
	}

	public bool IsLeader()
	{
		return this.localId.m_SteamID == this.leaderId.m_SteamID;
	}

	/// <summary>
	/// The Steam lobby's members now; none in a local session.
	/// </summary>
	public int MemberCount()
	{
		return SteamMatchmaking.GetNumLobbyMembers(this.lobby);
	}

	/// <summary>
	/// Calls action with the Steam id of every other member (the receivers of host broadcasts).
	/// </summary>
	public void ForEachMember(Action<ulong> action)
	{
		for (int i = 0; i < this.MemberCount(); i++)
		{
			ulong member = SteamMatchmaking.GetLobbyMemberByIndex(this.lobby, i).m_SteamID;
			if (member != this.localId.m_SteamID)
			{
				action(member);
			}
		}
	}
}
