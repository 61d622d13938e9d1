// Stand-in for the Unity engine's UnityEngine.Rendering enums, written from the game's calls.
namespace UnityEngine.Rendering
{
	public enum CompareFunction
	{
		Disabled = 0,
		NotEqual = 6,
		Always = 8
	}

	public enum StencilOp
	{
		Keep = 0,
		Replace = 2
	}
}
