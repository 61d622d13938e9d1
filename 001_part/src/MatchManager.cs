/*
 * Keeps a single persistent object that holds one match's two selection boards, four fighters (two
 * per side) and its day-cycle controller, and exposes them through static getters. Each static
 * Broadcast method builds a message and sends it to MessageTarget.All; the instance method taking
 * that same message type then creates the objects or applies a phase to a player from GameSession.
 * CreateInstance must run before any static getter, because every getter reads the static instance
 * directly. The boards exist only after OnSetup and the fighters only after OnFightsCreated, which
 * is what AreBoardsReady and AreFightsReady report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MatchManager : MonoBehaviour
{
	private static MatchManager instance;

	private PlayerSelectPanel leftBoard;

	private PlayerSelectPanel rightBoard;

	private Character leftFirstPawn;

	private Character leftSecondPawn;

	private Character rightFirstPawn;

	private Character rightSecondPawn;

	private BattleDayCycle phaseController;

	public static MatchManager Instance()
	{
		return MatchManager.instance;
	}

	/// <summary>
	/// The new object is marked DontDestroyOnLoad, so the match state outlives scene loads until
	/// DestroyInstance removes it.
	/// </summary>
	public static void CreateInstance()
	{
		GameObject gameObject = new GameObject(StringDecoder.Decode(""));
		MatchManager.instance = gameObject.AddComponent<MatchManager>();
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public static void DestroyInstance()
	{
		// Unity's implicit bool conversion counts a destroyed component as false as well as a null
		// one, so this call does nothing when no live instance exists.
		bool hasInstance = MatchManager.instance;
		bool shouldDestroy = hasInstance;
		if (shouldDestroy)
		{
			UnityEngine.Object.Destroy(MatchManager.instance.gameObject);
			MatchManager.instance = null;
		}
	}

	/// <summary>
	/// This needs OnFightsCreated to have run first. The field keeps its reference afterwards, so
	/// GetPhaseController then returns an object that tests false.
	/// </summary>
	public void DestroyPhaseController()
	{
		UnityEngine.Object.Destroy(this.phaseController.gameObject);
	}

	private void Awake()
	{
	}

	public static void BroadcastSetup()
	{
		MessageSender.Send<SetupMessage>(new SetupMessage(), MessageTarget.All, 0uL);
	}

	/// <summary>
	/// The left board is created with true and the right with false; calling this again replaces
	/// both references.
	/// </summary>
	public void OnSetup(SetupMessage message)
	{
		this.leftBoard = PlayerSelectPanel.Create(true);
		this.rightBoard = PlayerSelectPanel.Create(false);
	}

	/// <summary>
	/// Each list needs at least two entries, and only the first two are used. Slots 0 to 3 run left
	/// first, left second, right first, right second, the same order GetFight uses. The last
	/// argument is true only when SkinIndex is 0, so SkinIndex 2 passes false.
	/// </summary>
	public static void BroadcastFights(List<PlayerSelectPanel.SelectionEntry> leftEntries, List<PlayerSelectPanel.SelectionEntry> rightEntries)
	{
		FightsMessage message = new FightsMessage();
		message.LeftFirst = new Character.CreateData(0, leftEntries[0].ButtonIndex, leftEntries[0].SkinIndex == 0);
		message.LeftSecond = new Character.CreateData(1, leftEntries[1].ButtonIndex, leftEntries[1].SkinIndex == 0);
		message.RightFirst = new Character.CreateData(2, rightEntries[0].ButtonIndex, rightEntries[0].SkinIndex == 0);
		message.RightSecond = new Character.CreateData(3, rightEntries[1].ButtonIndex, rightEntries[1].SkinIndex == 0);
		MessageSender.Send<FightsMessage>(message, MessageTarget.All, 0uL);
	}

	public void OnFightsCreated(FightsMessage message)
	{
		this.leftFirstPawn = Character.Create(message.LeftFirst);
		this.leftSecondPawn = Character.Create(message.LeftSecond);
		this.rightFirstPawn = Character.Create(message.RightFirst);
		this.rightSecondPawn = Character.Create(message.RightSecond);
		this.phaseController = BattleDayCycle.Create();
	}

	public static void BroadcastPlayerPhase(a3ftgPlayer player, a3ftgPlayer.PlayerPhase phase)
	{
		PlayerPhaseMessage message = new PlayerPhaseMessage();
		message.IsLeft = (player.Team == PlayerTeam.Left);
		message.Phase = phase;
		MessageSender.Send<PlayerPhaseMessage>(message, MessageTarget.All, 0uL);
	}

	/// <summary>
	/// BeforeSelect, Select and Battle change nothing here. Any value outside the listed phases
	/// throws, and IsLeft picks which GameSession player is updated.
	/// </summary>
	public void OnPlayerPhase(PlayerPhaseMessage message)
	{
		switch (message.Phase)
		{
		case a3ftgPlayer.PlayerPhase.BeforeSelect:
			break;
		case a3ftgPlayer.PlayerPhase.AllOnBench:
			GameSession.Instance().GetPlayer(message.IsLeft).SetAllOnBench();
			break;
		case a3ftgPlayer.PlayerPhase.Select:
			break;
		case a3ftgPlayer.PlayerPhase.FirstPawnFight:
			GameSession.Instance().GetPlayer(message.IsLeft).SetPawnFight(true);
			break;
		case a3ftgPlayer.PlayerPhase.SecondPawnFight:
			GameSession.Instance().GetPlayer(message.IsLeft).SetPawnFight(false);
			break;
		case a3ftgPlayer.PlayerPhase.Battle:
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// This is false until OnSetup has created both boards, and also after either board has been
	/// destroyed.
	/// </summary>
	public static bool AreBoardsReady()
	{
		return MatchManager.GetLeftBoard() && MatchManager.GetRightBoard();
	}

	public static PlayerSelectPanel GetBoard(bool isLeft)
	{
		PlayerSelectPanel result;
		if (isLeft)
		{
			PlayerSelectPanel board = MatchManager.GetLeftBoard();
			result = board;
		}
		else
		{
			PlayerSelectPanel board = MatchManager.GetRightBoard();
			result = board;
		}
		return result;
	}

	public static PlayerSelectPanel GetLeftBoard()
	{
		return MatchManager.instance.leftBoard;
	}

	public static PlayerSelectPanel GetRightBoard()
	{
		return MatchManager.instance.rightBoard;
	}

	public static bool AreFightsReady()
	{
		return MatchManager.GetLeftFirstPawn() && MatchManager.GetLeftSecondPawn() && MatchManager.GetRightFirstPawn() && MatchManager.GetRightSecondPawn();
	}

	/// <summary>
	/// Any index outside 0 to 3 returns null.
	/// </summary>
	public static Character GetFight(int index)
	{
		Character result = null;
		switch (index)
		{
		case 0:
			result = MatchManager.instance.leftFirstPawn;
			break;
		case 1:
			result = MatchManager.instance.leftSecondPawn;
			break;
		case 2:
			result = MatchManager.instance.rightFirstPawn;
			break;
		case 3:
			result = MatchManager.instance.rightSecondPawn;
			break;
		}
		return result;
	}

	/// <summary>
	/// When any of the four fighters is missing or destroyed, both outputs are null. Otherwise each
	/// side reports its first fighter if active, else its second if active, else null.
	/// </summary>
	public static void GetActiveFights(out Character left, out Character right)
	{
		try
		{
			bool allPresent = MatchManager.instance.leftFirstPawn && MatchManager.instance.leftSecondPawn && MatchManager.instance.rightFirstPawn && MatchManager.instance.rightSecondPawn;
			bool anyMissing = !allPresent;
			if (anyMissing)
			{
				left = null;
				right = null;
				return;
			}
		}
		catch
		{
		}
		// The first fighter takes priority, so while both are active the second fighter is never
		// returned.
		bool leftFirstActive = MatchManager.instance.leftFirstPawn.IsActive();
		if (leftFirstActive)
		{
			left = MatchManager.instance.leftFirstPawn;
		}
		else
		{
			bool leftSecondActive = MatchManager.instance.leftSecondPawn.IsActive();
			bool useLeftSecond = leftSecondActive;
			if (useLeftSecond)
			{
				left = MatchManager.instance.leftSecondPawn;
			}
			else
			{
				left = null;
			}
		}
		bool rightFirstActive = MatchManager.instance.rightFirstPawn.IsActive();
		bool useRightFirst = rightFirstActive;
		if (useRightFirst)
		{
			right = MatchManager.instance.rightFirstPawn;
		}
		else
		{
			bool rightSecondActive = MatchManager.instance.rightSecondPawn.IsActive();
			bool useRightSecond = rightSecondActive;
			if (useRightSecond)
			{
				right = MatchManager.instance.rightSecondPawn;
			}
			else
			{
				right = null;
			}
		}
	}

	public static Character GetLeftFirstPawn()
	{
		return MatchManager.instance.leftFirstPawn;
	}

	public static Character GetLeftSecondPawn()
	{
		return MatchManager.instance.leftSecondPawn;
	}

	public static Character GetRightFirstPawn()
	{
		return MatchManager.instance.rightFirstPawn;
	}

	public static Character GetRightSecondPawn()
	{
		return MatchManager.instance.rightSecondPawn;
	}

	public static BattleDayCycle GetPhaseController()
	{
		return MatchManager.instance.phaseController;
	}

	/// <summary>
	/// This appends to the caller's list without clearing it, always in slot order 0 to 3. Before
	/// OnFightsCreated it appends four null references.
	/// </summary>
	public static void CollectFights(List<Character> fights)
	{
		fights.Add(MatchManager.instance.leftFirstPawn);
		fights.Add(MatchManager.instance.leftSecondPawn);
		fights.Add(MatchManager.instance.rightFirstPawn);
		fights.Add(MatchManager.instance.rightSecondPawn);
	}
}
