/*
 * Builds a small module tree and checks its life cycle. Root is an AND block holding Sound and
 * Mode, and Mode is an OR block listing Walk and Run. Each Named module writes to the shared
 * static Log. The tests clear the log before the steps they check, so the order of init, update,
 * dispatch, swap and shutdown calls can be compared.
 */
using System;
using System.Collections.Generic;
using Xunit;

public class ModuleTreeTests
{
	private static readonly List<string> Log = new List<string>();

	private class Root : ModuleRoot
	{
		/// <summary>
		/// Sets the block type and the child list through ref parameters. The order the types are
		/// added is the order in which the children are built and ticked.
		/// </summary>
		public override void Configure(ref BlockType type, ref List<Type> coms)
		{
			type = BlockType.Type_AND;
			coms.Add(typeof(Sound));
			coms.Add(typeof(Mode));
		}
	}

	private class Named : ComponentModule
	{
		public override void Initialize() => Log.Add("init " + GetType().Name);
		public override void Update() => Log.Add("update " + GetType().Name);
		public override void Shutdown() => Log.Add("shutdown " + GetType().Name);
		public override void ReceiveArgs(object[] obj) => Log.Add(GetType().Name + " got " + obj[0]);
	}

	private class Sound : Named
	{
		/// <summary>
		/// Set on each Initialize, so a test can reach the instance the tree built.
		/// </summary>
		public static Sound Last;
		public override void Initialize() { Last = this; base.Initialize(); }
	}

	private class Mode : Named
	{
		public override void Configure(ref BlockType type, ref List<Type> components)
		{
			type = BlockType.Type_OR;
			components.Add(typeof(Walk));
			components.Add(typeof(Run));
		}
	}

	private class Walk : Named
	{
		public static Walk Last;
		public override void Initialize() { Last = this; base.Initialize(); }
	}

	private class Run : Named
	{
	}

	[Fact]
	public void TreeBuildsTicksAndDispatches()
	{
		Log.Clear();
		var root = new Root();
		root.Start();
		// AND builds every child; OR builds only its first choice.
		Assert.Equal(new[] { "init Sound", "init Mode", "init Walk" }, Log);
		Assert.True(root.HasModuleType(typeof(Walk)));
		Assert.False(root.HasModuleType(typeof(Run)));
		Assert.Same(root, Walk.Last.GetRoot());
		Assert.IsType<Mode>(Walk.Last.GetParentModule());

		Log.Clear();
		root.Tick();
		// Children update before their parent.
		Assert.Equal(new[] { "update Sound", "update Walk", "update Mode" }, Log);

		Log.Clear();
		// Dispatch visits the modules in the same order as Tick.
		root.Dispatch(new object[] { 7 });
		Assert.Equal(new[] { "Sound got 7", "Walk got 7", "Mode got 7" }, Log);
	}

	[Fact]
	public void OrNodeSwapsChoiceAndAndNodeRefuses()
	{
		var root = new Root();
		root.Start();
		// The root's AND block refuses to swap its children.
		Assert.False(Sound.Last.TryRequest(typeof(Mode)));
		// A choice under the OR node gives way to another one of its list, but not to a stranger.
		Assert.False(Walk.Last.TryRequest(typeof(Sound)));
		Log.Clear();
		// Walk gives way to Run: Walk shuts down before Run initializes, and the tree then holds
		// Run in Walk's place.
		Assert.True(Walk.Last.TryRequest(typeof(Run)));
		Assert.Equal(new[] { "shutdown Walk", "init Run" }, Log);
		Assert.True(root.HasModuleType(typeof(Run)));
		Assert.False(root.HasModuleType(typeof(Walk)));

		Log.Clear();
		// Stop shuts the modules down in the same child-first order, with Run now in the OR slot.
		root.Stop();
		Assert.Equal(new[] { "shutdown Sound", "shutdown Run", "shutdown Mode" }, Log);
	}
}
