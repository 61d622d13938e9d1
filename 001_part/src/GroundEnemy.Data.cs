/*
 * Nests GroundEnemy's hit kinds, with _End closing the range, and a hit event that pairs a kind
 * with a 2D position and direction.
 */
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
    }
}
