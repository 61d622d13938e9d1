public partial class QuestLog : SyncedEntity
{
    public partial struct QuestProgressData : ISerializable
    {
        /// <summary>
        /// Fields go kind, position, direction, the order Write uses; the stream carries no tags,
        /// so reordering one method alone misreads everything after it.
        /// </summary>
        public void Read(StateStream stream)
        {
            Kind = (QuestLog.QuestStatus)StreamCodec.ReadInt(stream, 0, 2);
            Position = ValueCodec.ReadPosition(stream);
            Direction = ValueCodec.ReadDirection(stream);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, (int)Kind, 0, 2);
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteDirection(stream, Direction);
        }

        /// <summary>
        /// Must match the 0..2 bounds used by Read and Write.
        /// </summary>
        public int GetSize()
        {
            return BitCounter.IntBits(0, 2) + SizeTable.PositionSize() + SizeTable.DirectionSize();
        }
    }
}
