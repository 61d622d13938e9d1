// Stand-in for Behavior Designer (BehaviorDesigner.Runtime.Tasks), written from the game's calls.
namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running
	}

	/// <summary>A behaviour-tree node: the tree calls OnAwake once, OnStart when it begins, OnUpdate each tick until it stops Running, then OnEnd.</summary>
	public abstract class Task
	{
		public virtual void OnAwake()
		{
		}

		public virtual void OnStart()
		{
		}

		public virtual TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public virtual void OnEnd()
		{
		}
	}

	public abstract class Action : Task
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
	public class TaskCategoryAttribute : System.Attribute
	{
		public readonly string Category;

		public TaskCategoryAttribute(string category)
		{
			this.Category = category;
		}
	}
}

namespace BehaviorDesigner.Runtime
{
	/// <summary>Placeholder: the game imports this namespace without using a type from it.</summary>
	public static class RuntimePlaceholder
	{
	}
}
