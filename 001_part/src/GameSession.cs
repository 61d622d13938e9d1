using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's start and match flow. On Start it joins the lobby (or makes a local one where both
/// players sit at this machine), creates the managers (MatchManager; MomentDriver on the host,
/// NetworkDriver on a client; BehaviorController, CameraController, the HUD, the battle views and a
/// SimulationHost per local PlayerInput) and opens the selection boards. Each fixed step it reads
/// the network, then steps the selection or the fight; a lost player ends the match with the end
/// screen, whose key restarts the session.
/// </summary>
public class GameSession : MonoBehaviour
{
	private enum Stage
	{
		Select,
		Fight,
		End
	}

	private static GameSession instance;

	/// <summary>
	/// Distance of the spawn sockets from the arena centre, and height of the assist sockets.
	/// </summary>
	public float spawnDistance = 6f;

	public float assistHeight = 4f;

	private bool isHost;

	private a3ftgPlayer leftPlayer;

	private a3ftgPlayer rightPlayer;

	private BattleViews views;

	private HudController hud;

	private readonly List<PlayerInput> inputs = new List<PlayerInput>();

	private readonly List<bool> inputSides = new List<bool>();

	private readonly List<SimulationHost> simulationHosts = new List<SimulationHost>();

	private readonly List<GameObject> sessionObjects = new List<GameObject>();

	private Stage stage;

	private bool boardsLinked;

	private bool fightsBroadcast;

	private bool selectSyncRunning;

	private bool fightSyncRunning;

	private bool inputBlocked;

	public static GameSession Instance()
	{
		return GameSession.instance;
	}

	public a3ftgPlayer GetPlayer(bool isLeft)
	{
		return isLeft ? this.leftPlayer : this.rightPlayer;
	}

	public BattleViews GetViews()
	{
		return this.views;
	}

	public bool IsHost()
	{
		return this.isHost;
	}

	/// <summary>
	/// While true, local input is not sent (only the tick keeps the stream going).
	/// </summary>
	public bool IsInputBlocked()
	{
		return this.inputBlocked;
	}

	/// <summary>
	/// The host accepts fight input (EntityMessage) only while this is true.
	/// </summary>
	public bool IsFightSyncRunning()
	{
		return this.fightSyncRunning;
	}

	/// <summary>
	/// The host accepts selection input (ButtonMessage) only while this is true.
	/// </summary>
	public bool IsSelectSyncRunning()
	{
		return this.selectSyncRunning;
	}

	private void Awake()
	{
		GameSession.instance = this;
	}

	private void OnDestroy()
	{
		if (GameSession.instance == this)
		{
			GameSession.instance = null;
		}
	}

	private void Start()
	{
		this.StartSession();
	}

	private void StartSession()
	{
		LobbyClient lobby = LobbyClient.GetInstance();
		if (lobby == null)
		{
			lobby = LobbyClient.CreateLocal(LobbyManager.GetLocalUserId().m_SteamID);
		}
		this.isHost = lobby.IsLeader();
		InputDispatcher.ResetInstance();
		MatchManager.CreateInstance();
		if (this.isHost)
		{
			MomentDriver.Create();
			MomentDriver.Instance().ResetFrame();
		}
		else
		{
			NetworkDriver.Create();
			NetworkDriver.Instance().ResetTick();
		}
		CameraController camera = CameraController.Create();
		this.sessionObjects.Add(camera.gameObject);
		this.sessionObjects.Add(BehaviorController.Create().gameObject);
		this.sessionObjects.Add(SchemeViewCycler.Create().gameObject);
		this.sessionObjects.Add(S4Godness.Create().gameObject);
		this.hud = GameSession.CreateHud(camera.view);
		this.sessionObjects.Add(this.hud.gameObject);
		this.views = BattleViews.Create(this.spawnDistance, this.assistHeight);
		this.sessionObjects.Add(this.views.gameObject);
		this.sessionObjects.Add(GameSession.CreateArena());
		this.leftPlayer = new a3ftgPlayer(PlayerTeam.Left);
		this.rightPlayer = new a3ftgPlayer(PlayerTeam.Right);
		this.inputs.Clear();
		this.inputSides.Clear();
		if (lobby.MemberCount() <= 1)
		{
			this.AddLocalPlayer(PlayerInput.CreateDefault(0), true);
			this.AddLocalPlayer(PlayerInput.CreateDefault(1), false);
		}
		else
		{
			this.AddLocalPlayer(PlayerInput.CreateDefault(0), this.isHost);
		}
		this.stage = Stage.Select;
		this.boardsLinked = false;
		this.fightsBroadcast = false;
		this.selectSyncRunning = false;
		this.fightSyncRunning = false;
		this.inputBlocked = false;
		InputManager.SetControllersEnabled(true);
		if (this.isHost)
		{
			MatchManager.BroadcastSetup();
		}
	}

	private void AddLocalPlayer(PlayerInput input, bool isLeft)
	{
		this.inputs.Add(input);
		this.inputSides.Add(isLeft);
		this.simulationHosts.Add(SimulationHost.Create(input));
	}

	/// <summary>
	/// The HUD: a canvas on the battle camera with its texts and the end screen (a FadeScreen).
	/// </summary>
	private static HudController CreateHud(Camera camera)
	{
		GameObject hudObject = new GameObject("Hud");
		hudObject.SetActive(false);
		hudObject.AddComponent<Canvas>().worldCamera = camera;
		hudObject.AddComponent<CanvasScaler>();
		HudController hud = hudObject.AddComponent<HudController>();
		hud.entryPrefab = GameData.instance.HudEntryPrefab;
		hud.versionText = GameSession.CreateText(hudObject.transform, "Version");
		hud.primaryMessage = GameSession.CreateText(hudObject.transform, "PrimaryMessage");
		hud.secondaryMessage = GameSession.CreateText(hudObject.transform, "SecondaryMessage");
		hud.primaryTimer = GameSession.CreateText(hudObject.transform, "PrimaryTimer");
		hud.secondaryTimer = GameSession.CreateText(hudObject.transform, "SecondaryTimer");
		GameObject banner = new GameObject("Banner");
		banner.transform.SetParent(hudObject.transform, false);
		hud.bannerRoot = banner.transform;
		GameObject endScreen = new GameObject("EndScreen");
		endScreen.transform.SetParent(hudObject.transform, false);
		endScreen.AddComponent<CanvasGroup>();
		hud.endScreen = endScreen.AddComponent<FadeScreen>();
		hudObject.SetActive(true);
		return hud;
	}

	/// <summary>
	/// The arena: a ground under the spawn sockets and a wall at each side, all on the Ground layer.
	/// </summary>
	private static GameObject CreateArena()
	{
		GameObject arena = new GameObject("Arena");
		GameSession.CreateBlock(arena.transform, new Vector2(0f, -1.5f), new Vector2(30f, 1f));
		GameSession.CreateBlock(arena.transform, new Vector2(-13.5f, 10f), new Vector2(1f, 24f));
		GameSession.CreateBlock(arena.transform, new Vector2(13.5f, 10f), new Vector2(1f, 24f));
		return arena;
	}

	private static void CreateBlock(Transform arena, Vector2 position, Vector2 size)
	{
		GameObject block = new GameObject("Ground");
		block.layer = (int)PhysicsLayer.Ground;
		block.transform.SetParent(arena, false);
		block.transform.position = position;
		block.AddComponent<BoxCollider2D>().size = size;
	}

	private static Text CreateText(Transform parent, string name)
	{
		GameObject textObject = new GameObject(name);
		textObject.transform.SetParent(parent, false);
		return textObject.AddComponent<Text>();
	}

	private void FixedUpdate()
	{
		MessageSender.Poll();
		switch (this.stage)
		{
		case Stage.Select:
			this.StepSelect();
			break;
		case Stage.Fight:
			this.StepFight();
			break;
		case Stage.End:
			if (BehaviorController.Instance())
			{
				BehaviorController.Instance().Tick();
			}
			break;
		}
	}

	/// <summary>
	/// Once both boards exist: pair them, open them and point each local input at its board.
	/// </summary>
	private void LinkBoards()
	{
		PlayerSelectPanel left = MatchManager.GetLeftBoard();
		PlayerSelectPanel right = MatchManager.GetRightBoard();
		left.peerPanel = right;
		right.peerPanel = left;
		left.Open();
		right.Open();
		for (int i = 0; i < this.simulationHosts.Count; i++)
		{
			this.simulationHosts[i].SetTarget(MatchManager.GetBoard(this.inputSides[i]));
		}
		this.leftPlayer.Phase = a3ftgPlayer.PlayerPhase.Select;
		this.rightPlayer.Phase = a3ftgPlayer.PlayerPhase.Select;
		this.selectSyncRunning = true;
		this.boardsLinked = true;
	}

	private void StepSelect()
	{
		if (!this.boardsLinked)
		{
			if (!MatchManager.AreBoardsReady())
			{
				return;
			}
			this.LinkBoards();
		}
		if (this.isHost)
		{
			MomentDriver.Instance().RunMomentTurn(true);
			PlayerSelectPanel left = MatchManager.GetLeftBoard();
			PlayerSelectPanel right = MatchManager.GetRightBoard();
			if (!this.fightsBroadcast && left.BothSelected() && right.BothSelected())
			{
				List<PlayerSelectPanel.SelectionEntry> leftEntries;
				List<PlayerSelectPanel.SelectionEntry> rightEntries;
				left.GetResults(out leftEntries);
				right.GetResults(out rightEntries);
				this.fightsBroadcast = true;
				MatchManager.BroadcastFights(leftEntries, rightEntries);
				MatchManager.BroadcastPlayerPhase(this.leftPlayer, a3ftgPlayer.PlayerPhase.FirstPawnFight);
				MatchManager.BroadcastPlayerPhase(this.rightPlayer, a3ftgPlayer.PlayerPhase.FirstPawnFight);
			}
		}
		else
		{
			NetworkDriver.Instance().Step();
		}
		if (MatchManager.AreFightsReady())
		{
			this.BeginFight();
		}
	}

	/// <summary>
	/// The fighters exist: close the boards, switch the input streams and start the day/night cycle.
	/// </summary>
	private void BeginFight()
	{
		for (int i = 0; i < this.simulationHosts.Count; i++)
		{
			this.simulationHosts[i].SetTarget(null);
		}
		MatchManager.GetLeftBoard().Close();
		MatchManager.GetRightBoard().Close();
		this.selectSyncRunning = false;
		this.fightSyncRunning = true;
		this.UpdateDayCycleTargets();
		MatchManager.GetPhaseController().StartBattle();
		this.stage = Stage.Fight;
	}

	private void UpdateDayCycleTargets()
	{
		Character left;
		Character right;
		MatchManager.GetActiveFights(out left, out right);
		BattleDayCycle cycle = MatchManager.GetPhaseController();
		cycle.leftTarget = left;
		cycle.rightTarget = right;
	}

	private void SendLocalFightInput()
	{
		for (int i = 0; i < this.inputs.Count; i++)
		{
			Character pawn = this.GetPlayer(this.inputSides[i]).FightingPawn();
			if (!pawn)
			{
				continue;
			}
			PlayerInput input = this.inputs[i];
			InputSender.SendAimInput(pawn, input.GetAim(), input.IsFireHeld(), input.IsReloadDown(), input.IsInteractDown(), input.IsSpecialDown());
		}
	}

	private void StepFight()
	{
		this.UpdateDayCycleTargets();
		this.SendLocalFightInput();
		if (this.isHost)
		{
			MomentDriver.Instance().RunFullSimulatedMoment(true);
			this.SwapFallenPawn(this.leftPlayer);
			this.SwapFallenPawn(this.rightPlayer);
		}
		else
		{
			NetworkDriver.Instance().Process();
		}
		Character left;
		Character right;
		MatchManager.GetActiveFights(out left, out right);
		if ((this.leftPlayer.HasLost() || this.rightPlayer.HasLost()) && !left.IsDying() && !right.IsDying())
		{
			this.EndMatch();
		}
	}

	/// <summary>
	/// Host: when a player's first fighter is down and its moment has played, the second one enters.
	/// </summary>
	private void SwapFallenPawn(a3ftgPlayer player)
	{
		if (player.Phase != a3ftgPlayer.PlayerPhase.FirstPawnFight || !player.FirstPawn().IsDead() || player.SecondPawn().IsDead())
		{
			return;
		}
		if (BehaviorController.Instance().IsPlaying())
		{
			return;
		}
		MatchManager.BroadcastPlayerPhase(player, a3ftgPlayer.PlayerPhase.SecondPawnFight);
	}

	private void EndMatch()
	{
		this.stage = Stage.End;
		this.fightSyncRunning = false;
		this.inputBlocked = true;
		this.hud.endScreen.Show();
	}

	/// <summary>
	/// Ends the session (fighters, managers, views, HUD) and starts a new one.
	/// </summary>
	public void ShutDownThenRestart()
	{
		this.ShutDown();
		this.StartSession();
	}

	/// <summary>
	/// A board still open is closed (both picks made) or destroyed with what it shows.
	/// </summary>
	private static void RemoveBoard(PlayerSelectPanel board)
	{
		if (!board || !board.IsOpen)
		{
			return;
		}
		if (board.BothSelected())
		{
			board.Close();
			return;
		}
		UnityEngine.Object.Destroy(board.gameObject);
	}

	private void ShutDown()
	{
		if (MatchManager.Instance())
		{
			List<Character> fighters = new List<Character>();
			MatchManager.CollectFights(fighters);
			for (int i = 0; i < fighters.Count; i++)
			{
				if (fighters[i])
				{
					UnityEngine.Object.Destroy(fighters[i].gameObject);
				}
			}
			if (MatchManager.GetPhaseController())
			{
				MatchManager.Instance().DestroyPhaseController();
			}
			GameSession.RemoveBoard(MatchManager.GetLeftBoard());
			GameSession.RemoveBoard(MatchManager.GetRightBoard());
		}
		MatchManager.DestroyInstance();
		MomentDriver.Destroy();
		NetworkDriver.Destroy();
		for (int i = 0; i < this.simulationHosts.Count; i++)
		{
			this.simulationHosts[i].DestroySelf();
		}
		this.simulationHosts.Clear();
		for (int i = 0; i < this.sessionObjects.Count; i++)
		{
			UnityEngine.Object.Destroy(this.sessionObjects[i]);
		}
		this.sessionObjects.Clear();
	}
}
