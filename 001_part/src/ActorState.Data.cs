using UnityEngine;

public partial class ActorState
{
    /// <summary>
    /// Where an arrow ended up; written in 0..5.
    /// </summary>
    public enum ActorPhase
    {
        OverStay,
        OverFollowHead,
        OverFollowBody,
        OverFollowWeaponGrip,
        OverBroken,
        _End
    }

    public partial struct ActorStateData
    {
        public ActorState.ActorPhase Kind;

        public Vector2 Position;

        public Vector2 Direction;

        /// <summary>
        /// Fighter index the arrow sticks to, or -1.
        /// </summary>
        public int TargetId;

        /// <summary>
        /// Session id of the entity the arrow sticks to, or -1.
        /// </summary>
        public int EntityId;
    }
}
