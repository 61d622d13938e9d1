using UnityEngine;

public partial class CharacterStats
{
    /// <summary>
    /// Flight state of the thrown weapon; written in 0..2.
    /// </summary>
    public enum StatKind
    {
        Idle,
        Go,
        Return
    }

    /// <summary>
    /// What the thrown weapon hit; written in 0..2.
    /// </summary>
    public enum EquipSlot
    {
        Explosion,
        IdleStateHit,
        _End
    }

    public partial struct CharacterStatsData
    {
        public Vector2 Position;

        public float Angle;

        public Vector2 Velocity;

        public Vector2 MeasuredVelocity;

        public CharacterStats.StatKind FlightStage;
    }

    public partial struct CharacterEquipData
    {
        public CharacterStats.EquipSlot Kind;

        /// <summary>
        /// Layer of the collider that was hit.
        /// </summary>
        public int HitLayer;

        public Vector2 HitPoint;

        public Vector2 HitNormal;
    }
}
