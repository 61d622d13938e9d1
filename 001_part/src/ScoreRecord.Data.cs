public partial class ScoreRecord
{
    /// <summary>
    /// Written in 0..2.
    /// </summary>
    public enum ScoreTier
    {
        Attack,
        Heal,
        _End
    }

    public partial struct ScoreData
    {
        public ScoreRecord.ScoreTier Kind;

        /// <summary>
        /// Fighter index of the tower's owner or target.
        /// </summary>
        public int SourceId;
    }
}
