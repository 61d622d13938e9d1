/// <summary>
/// One recorded fight event: the fighter it belongs to, its kind and its payload (null for the
/// kinds without one).
/// </summary>
public partial struct EntityRecord : ISerializable
{
    /// <summary>
    /// Fighter index (0..3) given to MatchManager.GetFight.
    /// </summary>
    public int EntityId;

    public FightEventType PayloadKind;

    public ISerializable Payload;

    /// <summary>
    /// Tick stamp set when the event is recorded; debug only, not on the wire.
    /// </summary>
    public int TickStamp;
}
