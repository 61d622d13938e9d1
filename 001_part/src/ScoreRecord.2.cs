public partial class ScoreRecord : SyncedEntity
{
    public partial struct ScoreData : ISerializable
    {
        /// <summary>
        /// The tier is packed into 0..2, followed by the source id.
        /// </summary>
        public void Read(pl stream)
        {
            Kind = (ScoreRecord.ScoreTier)pm.ecv(stream, 0, 2);
            SourceId = pn.een(stream);
        }

        public void Write(pl stream)
        {
            pm.ecw(stream, (int)Kind, 0, 2);
            pn.eem(stream, SourceId);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 2) + SizeTable.IdSize();
        }
    }
}
