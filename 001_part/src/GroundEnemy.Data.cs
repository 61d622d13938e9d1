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

        public GroundEnemy.HitKind ul { get => Kind; set => Kind = value; }

        public Vector2 uj { get => Position; set => Position = value; }

        public Vector2 um { get => Direction; set => Direction = value; }
    }
}
