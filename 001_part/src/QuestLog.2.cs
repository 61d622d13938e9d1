public partial class QuestLog : SyncedEntity
{
    public partial struct QuestProgressData : ISerializable
    {
        /// <summary>
        /// Status in 0..2, then position and direction, written with the same encoders as the actor
        /// state.
        /// </summary>
        public void Read(pl stream)
        {
            Kind = (QuestLog.QuestStatus)pm.ecv(stream, 0, 2);
            Position = pn.edp(stream);
            Direction = pn.edv(stream);
        }

        public void Write(pl stream)
        {
            pm.ecw(stream, (int)Kind, 0, 2);
            pn.edo(stream, Position);
            pn.edu(stream, Direction);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 2) + SizeTable.PositionSize() + SizeTable.DirectionSize();
        }
    }
}
