using System;
using System.Collections.Generic;
using System.Linq;
using Bolt;
using BoltInternal;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServiceTests
{
	[Fact]
	public void ModuleEventRouter_SendsConvertedIds_AndNothingForInvalidIds()
	{
		PlayerLoop.Reset();
		Guid a = Guid.NewGuid(), b = Guid.NewGuid();
		List<string> ids = new List<string> { a.ToString(), b.ToString() };
		Action<List<string>>[] routes = { ModuleEventRouter.RoutePlayer, ModuleEventRouter.RouteGameStart, ModuleEventRouter.RouteGameFinish, ModuleEventRouter.RouteLevelFinish, ModuleEventRouter.RouteLevelFail };
		foreach (Action<List<string>> route in routes)
		{
			route(ids);
			route(new List<string> { a.ToString(), "level-2" });
		}
		Assert.Equal(new[] { "Player", "GameStart", "GameFinish", "LevelFinish", "LevelFail" }, MetricsSink.Events.Select(e => e.Name));
		Assert.All(MetricsSink.Events, e => Assert.Equal(new[] { a, b }, e.Ids));
		ModuleEventRouter.RouteSoundOn(true);
		ModuleEventRouter.RouteMusicOn(false);
		ModuleEventRouter.RouteAgeGroup("18-24");
		ModuleEventRouter.RouteGenderName(Gender.female);
		ModuleEventRouter.RouteOwnerId(7);
		ModuleEventRouter.RouteLanguage("en");
		ModuleEventRouter.RouteGameName("Duel");
		ModuleEventRouter.RouteReleaseVersion("1.2");
		// Each setting lands under its own key; the gender enum is stored by its name under "Sex".
		Assert.Equal(new Dictionary<string, object> { { "SoundOn", true }, { "MusicOn", false }, { "AgeGroup", "18-24" }, { "Sex", "female" }, { "OwnerId", 7 }, { "Language", "en" }, { "GameName", "Duel" }, { "ReleaseVersion", "1.2" } }, MetricsSink.Settings);
	}

	[Fact]
	public void HandlerBase_SubmitsAverageFpsEvery30s_AndCriticalSeconds()
	{
		PlayerLoop.Reset();
		SceneManager.SetActiveScene(SceneManager.CreateScene("Arena"));
		FilterBase.SetSettings(new FilterBase.Settings { SubmitFpsAverage = true, SubmitFpsCritical = true, FpsCirticalSubmitInterval = 1f, FpsCriticalThreshold = 100f });
		new GameObject("Stats").AddComponent<HandlerBase>();
		// 60 × 30 + 1 frames is just past 30 seconds at 60 frames per second, enough for the first
		// submissions to come due.
		PlayerLoop.Frames(60 * 30 + 1);
		Assert.Equal(new[] { "Arena 59", "Arena 29" }, FilterBase.Submitted.Select(s => s.Level + " " + s.Fps));
		FilterBase.SetSettings(new FilterBase.Settings());
		// Under default settings, another 30 seconds of frames adds no submission.
		PlayerLoop.Frames(60 * 30);
		Assert.Equal(2, FilterBase.Submitted.Count);
	}

	[Fact]
	public void Templates_HandOutOneElementPerId()
	{
		object source = new object();
		foreach (ControllerTemplate template in new ControllerTemplate[] { new GamepadTemplate(source), new ExtendedGamepadTemplate(source), new JoystickTemplate(source) })
		{
			Dictionary<(int, Type), object> byId = new Dictionary<(int, Type), object>();
			foreach (System.Reflection.MethodInfo accessor in template.GetType().GetInterfaces().SelectMany(i => i.GetMethods()))
			{
				IControllerTemplateElement element = (IControllerTemplateElement)accessor.Invoke(template, null);
				// Elements are keyed by id and accessor return type; the first accessor for a key
				// records its element, and any later accessor for the same key must return that
				// very object.
				Assert.Same(byId.TryAdd((element.id, accessor.ReturnType), element) ? element : byId[(element.id, accessor.ReturnType)], element);
			}
		}
		IGamepadTemplate pad = new GamepadTemplate(source);
		Assert.Equal(new[] { 4, 5, 25 }, new[] { pad.Button01().id, pad.Button03().id, pad.DPad01().id });
	}

	[Fact]
	public void Bolt_StartsListener_DrawerFillsDebugInfo_CombineJoinsActions()
	{
		using var world = new TestWorld();
		// Start() returns the objects it creates, and one of them must carry the network event
		// listener.
		Assert.Contains(BoltStandIn.Start(), o => o.GetComponent<NetworkEventListener>() != null);
		IDebugDrawer drawer = new UnityDebugDrawer();
		drawer.Label("Entity");
		drawer.LabelBold("State");
		drawer.LabelField("Ping", 12);
		drawer.Separator();
		Assert.Equal(new[] { "Entity" }, DebugInfo.Labels);
		Assert.Equal(new[] { "State" }, DebugInfo.BoldLabels);
		// Separator() adds nothing to the label or field lists.
		Assert.Equal(new[] { new KeyValuePair<string, object>("Ping", 12) }, DebugInfo.Fields);
		int calls = 0;
		Action one = () => calls++;
		Assert.Same(one, one.Combine(null));
		Assert.Same(one, BoltNetworkUtils.Combine(null, one));
		Assert.Null(BoltNetworkUtils.Combine(null, null));
		// Combining a delegate with itself yields one that calls it twice, so calls goes from 0 to
		// 2.
		one.Combine(one)();
		Assert.Equal(2, calls);
		Assert.Empty(world.Errors);
	}
}
