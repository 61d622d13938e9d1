using UnityEngine;

public partial class Character
{
	/// <summary>
	/// Builds a fighter of a select-board slot in code (blank art): the body (Rigidbody2D and a
	/// collider on the fighter layer) with its visuals (CharacterAnimator, hat/head/body parts,
	/// face controller) and its weapon (see BuildWeapon).
	/// </summary>
	public static Character BuildFighter(int slot)
	{
		GameObject root = new GameObject("Fighter" + slot);
		root.SetActive(false);
		root.layer = (int)PhysicsLayer.GetChangeAndBuff;
		root.AddComponent<Rigidbody2D>();
		CircleCollider2D hurtbox = root.AddComponent<CircleCollider2D>();
		hurtbox.radius = 0.5f;

		Transform visual = Character.Child(root.transform, "Visual", (int)PhysicsLayer.Default);
		CharacterAnimator animator = visual.gameObject.AddComponent<CharacterAnimator>();
		visual.gameObject.AddComponent<Animator>();
		visual.gameObject.AddComponent<BuffController>();
		Transform hat = Character.Part(visual, "Hat", new Vector2(0f, 1.1f));
		Transform head = Character.Part(visual, "Head", new Vector2(0f, 0.8f));
		Transform bodyPart = Character.Part(visual, "Body", Vector2.zero);
		Transform headOff = Character.Child(visual, "HeadOff", (int)PhysicsLayer.Default);
		headOff.localPosition = new Vector2(0f, 0.8f);
		headOff.gameObject.AddComponent<SpriteRenderer>();
		headOff.gameObject.SetActive(false);
		animator.bodyRenderer = bodyPart.GetComponent<SpriteRenderer>();
		animator.headRenderer = headOff.GetComponent<SpriteRenderer>();

		Character character = root.AddComponent<Character>();
		character.HatPart = hat;
		character.HeadPart = head;
		character.TorsoPart = bodyPart;
		character.Weapon = Character.BuildWeapon(slot);
		character.Weapon.owner = character;
		character.Weapon.GetComponent<HingeJoint2D>().connectedBody = root.GetComponent<Rigidbody2D>();
		root.SetActive(true);
		return character;
	}

	/// <summary>
	/// Builds the weapon: WeaponController with its Rigidbody2D, HingeJoint2D and Animator, and the
	/// children it looks up: Root/Weapon/Mesh and Root/Weapon/Hilt (sprites with their tint),
	/// Root/Weapon/Anchor, ColliderRoot/Weapon (head collider), ColliderRoot/HandCollider (grip
	/// collider), HeadSocket; plus the parts the skills use: a sprite trail, a bow, a spinner, the
	/// particle fade controller with its scanner (its particles under Start, played with it) and, on
	/// the Toggle kind's weapon, the button colour controller.
	/// </summary>
	public static WeaponController BuildWeapon(int slot)
	{
		GameObject root = new GameObject("Weapon" + slot);
		root.SetActive(false);
		Rigidbody2D body = root.AddComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		root.AddComponent<HingeJoint2D>();
		root.AddComponent<Animator>();

		Transform visualRoot = Character.Child(root.transform, "Root", (int)PhysicsLayer.Default);
		Transform blade = Character.Child(visualRoot, "Weapon", (int)PhysicsLayer.Default);
		blade.localPosition = new Vector2(1.2f, 0f);
		Transform mesh = Character.Child(blade, "Mesh", (int)PhysicsLayer.Default);
		mesh.gameObject.AddComponent<SpriteRenderer>();
		mesh.gameObject.AddComponent<FadeableEffect>();
		Transform hilt = Character.Child(blade, "Hilt", (int)PhysicsLayer.Default);
		hilt.gameObject.AddComponent<SpriteRenderer>();
		hilt.gameObject.AddComponent<FadeableEffect>();
		Transform anchor = Character.Child(blade, "Anchor", (int)PhysicsLayer.Default);
		anchor.localPosition = new Vector2(1.2f, 0f);
		Transform trail = Character.Child(visualRoot, "Trail", (int)PhysicsLayer.Default);
		trail.gameObject.AddComponent<SpriteTrail.SpriteTrail>();
		Transform bow = Character.Child(visualRoot, "Bow", (int)PhysicsLayer.Default);
		bow.gameObject.AddComponent<BowAnimator>();
		Character.Particles(Character.Child(bow, "Glow", (int)PhysicsLayer.Default), true);
		Character.Child(visualRoot, "Spinner", (int)PhysicsLayer.Default).gameObject.AddComponent<Spinner>();

		Transform colliderRoot = Character.Child(root.transform, "ColliderRoot", (int)PhysicsLayer.Default);
		Transform head = Character.Child(colliderRoot, "Weapon", (int)PhysicsLayer.WeaponHeadCollider);
		head.localPosition = new Vector2(1.2f, 0f);
		BoxCollider2D headCollider = head.gameObject.AddComponent<BoxCollider2D>();
		headCollider.size = new Vector2(2f, 0.3f);
		Transform grip = Character.Child(colliderRoot, "HandCollider", (int)PhysicsLayer.WeaponGripCollider);
		CapsuleCollider2D gripCollider = grip.gameObject.AddComponent<CapsuleCollider2D>();
		gripCollider.size = new Vector2(0.4f, 0.2f);
		Transform socket = Character.Child(root.transform, "HeadSocket", (int)PhysicsLayer.Default);
		socket.localPosition = new Vector2(2.4f, 0f);

		Transform fx = Character.Child(root.transform, "Fx", (int)PhysicsLayer.Default);
		Transform start = Character.Child(fx, "Start", (int)PhysicsLayer.Default);
		Character.Particles(start, true);
		Transform particleRoot = Character.Child(start, "Particles", (int)PhysicsLayer.Default);
		Character.Particles(particleRoot, true);
		particleRoot.gameObject.AddComponent<ParticleOverlapScanner>();
		start.gameObject.AddComponent<SpriteRenderer>();
		start.gameObject.AddComponent<FadeableEffect>();
		CircleCollider2D startCollider = start.gameObject.AddComponent<CircleCollider2D>();
		startCollider.isTrigger = true;
		Transform end = Character.Child(fx, "End", (int)PhysicsLayer.Default);
		end.localPosition = new Vector2(2.4f, 0f);
		end.gameObject.AddComponent<ParticleSystem>();
		end.gameObject.AddComponent<SpriteRenderer>();
		end.gameObject.AddComponent<FadeableEffect>();
		CircleCollider2D endCollider = end.gameObject.AddComponent<CircleCollider2D>();
		endCollider.isTrigger = true;

		WeaponController weapon = root.AddComponent<WeaponController>();
		ParticleFadeController fade = root.AddComponent<ParticleFadeController>();
		fade.glowTarget = mesh.GetComponent<FadeableEffect>();
		fade.particleRoot = particleRoot.GetComponent<ParticleSystem>();
		fade.startObject = start.gameObject;
		fade.endObject = end.gameObject;
		fade.startCollider = startCollider;
		fade.endCollider = endCollider;
		if (GameData.SaSkills[slot] == HitType.Toggle)
		{
			ButtonColorController buttons = root.AddComponent<ButtonColorController>();
			buttons.onParticles = Character.Particles(Character.Child(fx, "On", (int)PhysicsLayer.Default), false);
			buttons.offParticles = Character.Particles(Character.Child(fx, "Off", (int)PhysicsLayer.Default), false);
		}
		root.SetActive(true);
		return weapon;
	}

	/// <summary>
	/// A particle system that plays only when the code plays it (looping or a single burst).
	/// </summary>
	private static ParticleSystem Particles(Transform at, bool loop)
	{
		ParticleSystem particles = at.gameObject.AddComponent<ParticleSystem>();
		ParticleSystem.MainModule main = particles.main;
		main.playOnAwake = false;
		main.loop = loop;
		return particles;
	}

	private static Transform Child(Transform parent, string name, int layer)
	{
		GameObject child = new GameObject(name);
		child.layer = layer;
		child.transform.SetParent(parent, false);
		return child.transform;
	}

	/// <summary>
	/// A body part: a sprite and a collider that is off while the part is on the fighter (the
	/// ragdoll copy turns it on).
	/// </summary>
	private static Transform Part(Transform parent, string name, Vector2 position)
	{
		Transform part = Character.Child(parent, name, (int)PhysicsLayer.Default);
		part.localPosition = position;
		part.gameObject.AddComponent<SpriteRenderer>();
		part.gameObject.AddComponent<FadeableEffect>();
		CircleCollider2D collider = part.gameObject.AddComponent<CircleCollider2D>();
		collider.radius = 0.3f;
		collider.enabled = false;
		return part;
	}
}
