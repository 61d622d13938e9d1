public partial class ScoreRecord : SyncedEntity
{
    public partial struct ScoreData : ISerializable
    {
        /// <summary>
        /// Kind bounded to 0..2, then SourceId as an id; Write emits the same two fields in the
        /// same order, and GetSize sums their sizes.
        /// </summary>
        public void Read(StateStream stream)
        {
            Kind = (ScoreRecord.ScoreTier)StreamCodec.ReadInt(stream, 0, 2);
            SourceId = ValueCodec.ReadId(stream);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, (int)Kind, 0, 2);
            ValueCodec.WriteId(stream, SourceId);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 2) + SizeTable.IdSize();
        }
    }
}
