using System;
using UnityEngine;
using Xunit;

public class MomentTests
{
	private static readonly Action<int>[] Moments =
	{
		team => ActionRouter.DieMoment(team),
		team => ActionRouter.BigHurtMoment(team, new HurtInfo { amount = 5000 }),
		team => ActionRouter.ActionUltMoment(team)
	};

	[Theory]
	[InlineData(0, 0.6f, true)]
	[InlineData(1, 0.965f, false)]
	[InlineData(2, 0.31f, true)]
	public void MomentPlaysItsCameraSequenceAndCompletes(int moment, float closestZoom, bool hidesHud)
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		CameraController camera = CameraController.Current();
		GameObject hud = GameSession.Instance().GetViews().HudRoot;
		MomentTests.Moments[moment](2);
		string start = MomentDriver.Instance().FrameCount().ToString();
		float zoom = 1f;
		float dark = 0f;
		bool hidden = false;
		int frames = 0;
		while (BehaviorController.Instance().IsPlaying() && frames++ < 120)
		{
			PlayerLoop.Frame();
			zoom = Mathf.Min(zoom, camera.zoomFactor);
			dark = Mathf.Max(dark, camera.maskAlpha);
			hidden |= !hud.activeSelf;
		}
		PlayerLoop.Frames(3);
		Assert.Equal(closestZoom, zoom, 0.01f);
		Assert.True(dark > 0f);
		Assert.Equal(hidesHud, hidden);
		Assert.InRange(frames, 20, 90);
		Assert.True(hud.activeSelf);
		Assert.Equal((1f, 0f), (camera.zoomFactor, camera.maskAlpha));
		// SetMomentPropertyValue logs the host's frame the moment starts at.
		Assert.Contains(start, world.Logs);
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void TaskStaysRunningUntilItsTimeAndAnInterruptedTaskEndsOnce()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		BehaviorController controller = BehaviorController.Instance();
		Character fighter = MatchManager.GetFight(2);
		ActionRouter.ActionUltMoment(2);
		for (int i = 0; i < 50; i++)
		{
			controller.Tick();
		}
		GameObject hud = GameSession.Instance().GetViews().HudRoot;
		Assert.False(hud.activeSelf || !controller.IsPlaying());
		while (!hud.activeSelf)
		{
			PlayerLoop.Frame();
		}
		// A big hurt cuts the ultimate short in its exit: the exit ends once, before the new enter.
		ActionRouter.BigHurtMoment(2, new HurtInfo { amount = 1000 });
		Assert.False(controller.EffectRoot.activeSelf);
		PlayerLoop.Frames(3);
		Assert.False(fighter.GetVisuals().GetOverlay().visible);
		PlayerLoop.Frames(40);
		Assert.True(!controller.IsPlaying() && fighter.GetVisuals().GetOverlay().visible);
		Assert.Empty(world.Errors);
	}

	// A shown mark hides while a big hurt turns its fighter's overlay off, and shows again after.
	[Fact]
	public void MarkFollowsTheOverlayThroughAMoment()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		Character fighter = MatchManager.GetFight(2);
		fighter.ApplyStatus(ActionBase4.ActionKind.PoisonRed, 5f, null);
		PlayerLoop.Frames(2);
		GameObject mark = fighter.GetIndicator().view.gameObject;
		Assert.True(mark.activeSelf);
		ActionRouter.BigHurtMoment(2, new HurtInfo { amount = 1000 });
		PlayerLoop.Frames(3);
		Assert.False(mark.activeSelf);
		PlayerLoop.Frames(40);
		Assert.True(!BehaviorController.Instance().IsPlaying() && mark.activeSelf);
		Assert.Empty(world.Errors);
	}

	// One ultimate cuts another short in its enter: the first fighter's mark shows again, and the second
	// particles wait for the bounce.
	[Fact]
	public void MomentCutShortShowsItsMarkAgain()
	{
		using var world = new TestWorld();
		MatchTests.StartLocalFight();
		Character fighter = MatchManager.GetFight(0);
		fighter.ApplyStatus(ActionBase4.ActionKind.PoisonRed, 5f, null);
		ActionRouter.ActionUltMoment(0);
		PlayerLoop.Frames(3);
		GameObject mark = fighter.GetIndicator().view.gameObject;
		Assert.False(mark.activeSelf || BehaviorController.Instance().SecondaryParticles.isPlaying);
		ActionRouter.ActionUltMoment(2);
		PlayerLoop.Frames(3);
		Assert.True(mark.activeSelf && BehaviorController.Instance().IsPlaying());
		Assert.Empty(world.Errors);
	}

	[Fact]
	public void StateMachineSwitchesOnItsButtonAndHidesMeshes()
	{
		using var world = new TestWorld();
		// The scene the states look up: an owner with an Animator, and the light FlashlightState switches under both its names.
		Animator animator = new GameObject("Owner").AddComponent<Animator>();
		Light off = new GameObject("InoXBQICAKw9PDCX").AddComponent<Light>();
		Light on = new GameObject("bkYKBDg6CIUyNDS8").AddComponent<Light>();
		CharacterStateMachine machine = animator.gameObject.AddComponent<CharacterStateMachine>();
		machine.ChangeState<AnimatorResetState>();
		animator.SetBool("UmJZBaMwCASDywKe", true);
		// The two states spell the button differently (hidden strings): both are held.
		Input.SetButton("PmlyZTE=", true);
		Input.SetButton("/2lyZTE=", true);
		PlayerLoop.Frames(2);
		Assert.False(off.enabled);
		on.enabled = false;
		Input.SetButton("PmlyZTE=", false);
		Input.SetButton("/2lyZTE=", false);
		PlayerLoop.Frame();
		Assert.True(on.enabled);
		Assert.False(animator.GetBool("UmJZBaMwCASDywKe"));
		SkinnedMeshRenderer mesh = new GameObject().AddComponent<SkinnedMeshRenderer>();
		mesh.transform.SetParent(machine.transform);
		machine.ChangeState<HideMeshState>();
		Assert.False(mesh.enabled);
		Assert.Empty(world.Errors);
	}
}
