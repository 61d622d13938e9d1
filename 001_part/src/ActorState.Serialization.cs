public partial class ActorState : SyncedEntity
{
    public partial struct ActorStateData : ISerializable
    {
        /// <summary>
        /// Read must take the fields in exactly the order and encodings Write emits, because the
        /// stream carries no field tags; the phase comes first as an int bounded to 0..5, and those
        /// bounds must match Write and GetSize.
        /// </summary>
        public void Read(StateStream stream)
        {
            Kind = (ActorState.ActorPhase)StreamCodec.ReadInt(stream, 0, 5);
            Position = ValueCodec.ReadPosition(stream);
            Direction = ValueCodec.ReadDirection(stream);
            TargetId = ValueCodec.ReadId(stream);
            // EntityId uses the plain int codec while TargetId uses the id codec, so the two are
            // not interchangeable on the wire.
            EntityId = ValueCodec.ReadInt(stream);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, (int)Kind, 0, 5);
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteDirection(stream, Direction);
            ValueCodec.WriteId(stream, TargetId);
            ValueCodec.WriteInt(stream, EntityId);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 5) + SizeTable.PositionSize() + SizeTable.DirectionSize() + SizeTable.IdSize() + SizeTable.IntSize();
        }
    }
}
