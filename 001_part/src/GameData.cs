using System;
using UnityEngine;

/// <summary>
/// The game's data: the per-slot lock state of the selection board and the prefabs the match
/// instantiates. The prefabs are built in code (blank art) under this inactive object, so they
/// never run themselves; their copies do.
/// </summary>
public class GameData : MonoBehaviour
{
	private static GameData s_instance;

	public static GameData instance
	{
		get
		{
			if (!GameData.s_instance)
			{
				GameData.s_instance = GameData.Create();
			}
			return GameData.s_instance;
		}
	}

	// One entry per board slot (fighter).
	public ButtonState[] buttonState;

	// The selection boards; the left one is used for PlayerSelectPanel.Create(true).
	public GameObject MenuLeftPlayerPrefab;

	public GameObject MenuRightPlayerPrefab;

	// The day/night cycle (BattleDayCycle) with its bar, effects and beam.
	public GameObject DayCyclePrefab;

	// The HUD's entry: an Indicator with its view on a child.
	public GameObject HudEntryPrefab;

	public const int SlotCount = 6;

	// The weapon skills of each fighter kind (slot): the special skill and the ultimate.
	public static readonly HitType[] SaSkills = { HitType.ChargeShot, HitType.SpinningDamage, HitType.RotatingBlast, HitType.SpinBlade, HitType.VelocityDash, HitType.Toggle };

	public static readonly HitType[] UltSkills = { HitType.BowAdvance, HitType.GuanDaoAdvance, HitType.QKYZ, HitType.PoisonRed, HitType.Targeting, HitType.Jian };

	private static GameData Create()
	{
		GameObject root = new GameObject("GameData");
		root.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(root);
		GameData data = root.AddComponent<GameData>();
		data.buttonState = new ButtonState[GameData.SlotCount];
		for (int i = 0; i < data.buttonState.Length; i++)
		{
			data.buttonState[i] = new ButtonState();
		}
		GameObject confirmMark = GameData.CreateSprite(root.transform, "ConfirmMark", Color.green);
		GameObject choicePanel = GameData.CreateChoicePanel(root.transform);
		data.MenuLeftPlayerPrefab = GameData.CreateSelectPanel(root.transform, "MenuLeftPlayer", new Color(1f, 0.3f, 0.3f, 1f), confirmMark, choicePanel);
		data.MenuRightPlayerPrefab = GameData.CreateSelectPanel(root.transform, "MenuRightPlayer", new Color(0.3f, 0.5f, 1f, 1f), confirmMark, choicePanel);
		data.DayCyclePrefab = GameData.CreateDayCycle(root.transform);
		data.HudEntryPrefab = GameData.CreateHudEntry(root.transform);
		return data;
	}

	private static GameObject CreateChild(Transform parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent, false);
		return child;
	}

	private static GameObject CreateSprite(Transform parent, string name, Color color)
	{
		GameObject sprite = GameData.CreateChild(parent, name);
		sprite.AddComponent<SpriteRenderer>().color = color;
		return sprite;
	}

	private static GameObject CreateChoicePanel(Transform parent)
	{
		GameObject panelObject = GameData.CreateChild(parent, "ChoicePanel");
		panelObject.transform.localPosition = new Vector3(6f, -3f, 0f);
		ChoicePanel panel = panelObject.AddComponent<ChoicePanel>();
		panel.portrait = GameData.CreateSprite(panelObject.transform, "Portrait", Color.white).GetComponent<SpriteRenderer>();
		panel.lockMark = GameData.CreateSprite(panelObject.transform, "Lock", Color.gray);
		return panelObject;
	}

	private static GameObject CreateSelectPanel(Transform parent, string name, Color cursorColor, GameObject confirmMark, GameObject choicePanel)
	{
		GameObject panelObject = GameData.CreateChild(parent, name);
		GameObject cursor = GameData.CreateSprite(panelObject.transform, "Cursor", cursorColor);
		PlayerSelectPanel panel = panelObject.AddComponent<PlayerSelectPanel>();
		panel.cursor = cursor.transform;
		panel.confirmMarkPrefab = confirmMark;
		panel.pawnPanelPrefab = choicePanel;
		return panelObject;
	}

	private static GameObject CreateHudEntry(Transform parent)
	{
		GameObject entry = GameData.CreateChild(parent, "HudEntry");
		entry.AddComponent<Indicator>().view = GameData.CreateSprite(entry.transform, "View", Color.white).GetComponent<SpriteRenderer>();
		return entry;
	}

	private static GameObject CreateDayCycle(Transform parent)
	{
		GameObject effectsObject = GameData.CreateChild(parent, "FallingAttackEffects");
		EffectGroup effects = effectsObject.AddComponent<EffectGroup>();
		effects.particleSystems = new ParticleSystem[] { GameData.CreateChild(effectsObject.transform, "Meteor").AddComponent<ParticleSystem>() };
		effects.fadeEffects = new FadeableEffect[0];
		GameObject cycleObject = GameData.CreateChild(parent, "BattleDayCycle");
		BattleDayCycle cycle = cycleObject.AddComponent<BattleDayCycle>();
		cycle.worldBounds = new BattleWorldBounds();
		cycle.lightingBar = GameData.CreateChild(cycleObject.transform, "LightingBar").AddComponent<ScalableBar>();
		cycle.chargeEffectRoot = GameData.CreateChild(cycleObject.transform, "ChargeEffect").transform;
		cycle.chargeParticles = GameData.CreateChild(cycle.chargeEffectRoot, "ChargeParticles").AddComponent<ParticleSystem>();
		cycle.Charging = GameData.CreateChild(cycleObject.transform, "Charging").AddComponent<ParticleSystem>();
		cycle.ChargeOver = GameData.CreateChild(cycleObject.transform, "ChargeOver").AddComponent<ParticleSystem>();
		cycle.beam = GameData.CreateChild(cycleObject.transform, "Beam").AddComponent<BeamEffect>();
		cycle.effectsPrefab = effects;
		return cycleObject;
	}
}

/// <summary>
/// The state of one selection-board slot: a locked fighter cannot be picked.
/// </summary>
[Serializable]
public class ButtonState
{
	public bool Lock;
}
