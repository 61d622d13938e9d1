// Stand-in for the Steamworks.NET sample SteamManager (global, as the game modified it), written from the game's calls.
using Steamworks;
using UnityEngine;

// Keeps Steam running: made on first use, initialised in Awake, and runs the Steam callbacks every Update.
public class SteamManager : MonoBehaviour
{
	private static SteamManager s_instance;

	private bool m_bInitialized;

	private static SteamManager Instance
	{
		get
		{
			if (SteamManager.s_instance == null)
			{
				new GameObject("SteamManager").AddComponent<SteamManager>();
			}
			return SteamManager.s_instance;
		}
	}

	public static bool Initialized()
	{
		return SteamManager.Instance.m_bInitialized;
	}

	// True once Steam is running and the local user is signed in to the Steam servers.
	public static bool CheckSteamServersRequestStatus()
	{
		return SteamManager.Initialized() && SteamStandIn.LoggedOn;
	}

	private void Awake()
	{
		if (SteamManager.s_instance != null && SteamManager.s_instance != this)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		SteamManager.s_instance = this;
		Object.DontDestroyOnLoad(base.gameObject);
		this.m_bInitialized = SteamAPI.Init();
	}

	private void OnDestroy()
	{
		if (SteamManager.s_instance == this)
		{
			SteamManager.s_instance = null;
		}
	}

	private void Update()
	{
		if (this.m_bInitialized)
		{
			SteamAPI.RunCallbacks();
		}
	}
}
