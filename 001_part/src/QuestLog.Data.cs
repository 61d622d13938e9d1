/*
 * Declares a progress record's kind, position and direction fields; _End, valued 2, closes the
 * kinds as their count.
 */
using UnityEngine;

public partial class QuestLog
{
    /// <summary>
    /// Written in 0..2.
    /// </summary>
    public enum QuestStatus
    {
        OverExplode,
        OverBroken,
        _End
    }

    public partial struct QuestProgressData
    {
        public QuestLog.QuestStatus Kind;

        public Vector2 Position;

        public Vector2 Direction;
    }
}
