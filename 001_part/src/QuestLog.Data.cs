using UnityEngine;

public partial class QuestLog
{
	/// <summary>
	/// Written in 0..2.
	/// </summary>
	public enum QuestStatus
	{
		OverExplode,
		OverBroken,
		_End
	}

	public partial struct QuestProgressData
	{
		public QuestLog.QuestStatus Kind;

		public Vector2 Position;

		public Vector2 Direction;

		public QuestLog.QuestStatus ul { get => this.Kind; set => this.Kind = value; }

		public Vector2 uj { get => this.Position; set => this.Position = value; }

		public Vector2 um { get => this.Direction; set => this.Direction = value; }
	}
}
