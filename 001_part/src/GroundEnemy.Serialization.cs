public partial class GroundEnemy : SyncedEntity, IMover
{
    public partial struct HitEvent : ISerializable
    {
        /// <summary>
        /// Kind, position, direction in that order; the kind is bounded to 0..3 here, in Write and
        /// in GetSize.
        /// </summary>
        public void Read(StateStream stream)
        {
            Kind = (GroundEnemy.HitKind)StreamCodec.ReadInt(stream, 0, 3);
            // global:: makes ValueCodec resolve from the global namespace, so no member of that
            // name in this class's scope can shadow it.
            Position = global::ValueCodec.ReadPosition(stream);
            Direction = global::ValueCodec.ReadDirection(stream);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, (int)Kind, 0, 3);
            global::ValueCodec.WritePosition(stream, Position);
            global::ValueCodec.WriteDirection(stream, Direction);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 3) + SizeTable.PositionSize() + SizeTable.DirectionSize();
        }
    }
}
