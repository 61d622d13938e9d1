using System;
using System.Collections.Generic;
using Steamworks;

/// <summary>
/// The lobby a session plays in: the local user, the leader (host, who runs the simulation) and
/// the members. A local session (no Steam lobby) has only the local user, who leads it.
/// </summary>
public class LobbyClient
{
	private static LobbyClient instance;

	public CSteamID leaderId;

	public CSteamID localId;

	private readonly List<ulong> members = new List<ulong>();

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
		client.localId = sq.fth();
		client.leaderId = se.fjc(lobby);
		int count = se.fik(lobby);
		for (int i = 0; i < count; i++)
		{
			client.members.Add(se.fil(lobby, i).m_SteamID);
		}
		LobbyClient.instance = client;
		return client;
	}

	/// <summary>
	/// Session without a lobby: both players sit at this machine.
	/// </summary>
	public static LobbyClient CreateLocal(ulong localUser)
	{
		LobbyClient client = new LobbyClient();
		client.localId = CSteamID.gew(localUser);
		client.leaderId = client.localId;
		client.members.Add(localUser);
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

	public int MemberCount()
	{
		return this.members.Count;
	}

	/// <summary>
	/// Calls action with the Steam id of every other member (the receivers of host broadcasts).
	/// </summary>
	public void ForEachMember(Action<ulong> action)
	{
		for (int i = 0; i < this.members.Count; i++)
		{
			if (this.members[i] != this.localId.m_SteamID)
			{
				action(this.members[i]);
			}
		}
	}
}
