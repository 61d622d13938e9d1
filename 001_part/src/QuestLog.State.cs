public partial class QuestLog
{
    /// <summary>
    /// How a flying sword follows its slot: coming out of the origin, then circling with the ring.
    /// </summary>
    public enum MoveStage
    {
        CameOut,
        Surround
    }

    private MoveStage moveStage;
}
