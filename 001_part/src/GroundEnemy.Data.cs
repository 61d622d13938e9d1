using UnityEngine;

public partial class GroundEnemy
{
	/// <summary>
	/// Written in 0..3.
	/// </summary>
	public enum HitKind
	{
		OneShotHurt,
		ContinuousHurt,
		Ground,
		_End
	}

	public partial struct HitEvent
	{
		public GroundEnemy.HitKind Kind;

		public Vector2 Position;

		public Vector2 Direction;

		public GroundEnemy.HitKind ul { get => this.Kind; set => this.Kind = value; }

		public Vector2 uj { get => this.Position; set => this.Position = value; }

		public Vector2 um { get => this.Direction; set => this.Direction = value; }
	}
}
