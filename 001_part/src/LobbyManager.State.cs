// LobbyManager2 names the same state enum without its class.
global using LobbyState = LobbyManager.LobbyState;

public static partial class LobbyManager
{
    // The state of the Steam lobby front end.
    private static LobbyManager.LobbyState state;

    public enum LobbyState
    {
        Idle,
        LobbyCreating,
        LobbyCreateSuccess,
        LobbyCreateSuccessWaitForFriend,
        LobbyCreateFailed,
        LobbyJoining,
        LobbyEntered,
        LobbyLeft
    }
}

public static partial class LobbyManager2
{
	// The state of the friends-only lobby.
	private static LobbyState state;
}
