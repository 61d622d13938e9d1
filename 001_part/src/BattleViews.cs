using System;
using UnityEngine;

/// <summary>
/// The battle view sockets of both sides: where fighters spawn, where the upper HUD group sits and
/// where assists (arrows, blasts) come from. Cinematic moments hide and show it (SetHudVisible).
/// </summary>
public class BattleViews : MonoBehaviour
{
	[Serializable]
	public class BattleViewPack
	{
		public Transform SpawnSocket;

		public Transform UpperHudGroup;

		public Transform AssistSocket;
	}

	public BattleViewPack Left;

	public BattleViewPack Right;

	public GameObject HudRoot;

	/// <summary>
	/// Builds the views with their sockets: spawns at x = ∓spawnDistance, assists above them.
	/// </summary>
	public static BattleViews Create(float spawnDistance, float assistHeight)
	{
		GameObject root = new GameObject("BattleViews");
		BattleViews views = root.AddComponent<BattleViews>();
		views.HudRoot = new GameObject("BattleHud");
		views.HudRoot.transform.SetParent(root.transform, false);
		views.Left = BattleViews.CreatePack(root.transform, views.HudRoot.transform, "Left", -spawnDistance, assistHeight);
		views.Right = BattleViews.CreatePack(root.transform, views.HudRoot.transform, "Right", spawnDistance, assistHeight);
		return views;
	}

	private static BattleViewPack CreatePack(Transform root, Transform hudRoot, string side, float x, float assistHeight)
	{
		BattleViewPack pack = new BattleViewPack();
		pack.SpawnSocket = new GameObject(side + "SpawnSocket").transform;
		pack.SpawnSocket.SetParent(root, false);
		pack.SpawnSocket.position = new Vector3(x, 0f, 0f);
		pack.AssistSocket = new GameObject(side + "AssistSocket").transform;
		pack.AssistSocket.SetParent(root, false);
		pack.AssistSocket.position = new Vector3(x, assistHeight, 0f);
		pack.UpperHudGroup = new GameObject(side + "UpperHudGroup").transform;
		pack.UpperHudGroup.SetParent(hudRoot, false);
		return pack;
	}

	public BattleViewPack GetView(bool isLeft)
	{
		return isLeft ? this.Left : this.Right;
	}

	/// <summary>
	/// View of a player side: 0 = left, 1 = right.
	/// </summary>
	public BattleViewPack GetView(int playerId)
	{
		return this.GetView(playerId == 0);
	}

	/// <summary>
	/// Shows or hides the battle HUD (hidden during cinematic moments).
	/// </summary>
	public void SetHudVisible(bool visible)
	{
		this.HudRoot.SetActive(visible);
	}
}
