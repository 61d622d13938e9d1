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

        public Vector2 Acceleration;

        public CharacterStats.StatKind Stat;

        public Vector2 uj { get => Position; set => Position = value; }

        public float uk { get => Angle; set => Angle = value; }

        public Vector2 @is { get => Velocity; set => Velocity = value; }

        public Vector2 vk { get => Acceleration; set => Acceleration = value; }

        public CharacterStats.StatKind gs { get => Stat; set => Stat = value; }
    }

    public partial struct CharacterEquipData
    {
        public CharacterStats.EquipSlot Kind;

        /// <summary>
        /// Layer of the collider that was hit.
        /// </summary>
        public int Item;

        public Vector2 Offset;

        public Vector2 Facing;

        public CharacterStats.EquipSlot ul { get => Kind; set => Kind = value; }

        public int vl { get => Item; set => Item = value; }

        public Vector2 vm { get => Offset; set => Offset = value; }

        public Vector2 vn { get => Facing; set => Facing = value; }
    }
}
