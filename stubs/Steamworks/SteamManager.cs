// Stand-in for the Steamworks.NET sample SteamManager (global, as the game modified it), written from the game's calls.
using Steamworks;
using UnityEngine;

/// <summary>Keeps Steam running: made on first use, initialised in Awake, and runs the Steam callbacks every Update.</summary>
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
				SteamManager added = new GameObject("SteamManager").AddComponent<SteamManager>();
				if (SteamManager.s_instance == null)
				{
					SteamManager.s_instance = added;
				}
			}
			return SteamManager.s_instance;
		}
	}

	/// <summary>Initialized.</summary>
	public static bool cnh()
	{
		return SteamManager.Instance.m_bInitialized;
	}

	/// <summary>True once Steam is running and the local user is signed in to the Steam servers.</summary>
	public static bool CheckSteamServersRequestStatus()
	{
		return SteamManager.cnh() && SteamStandIn.LoggedOn;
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
