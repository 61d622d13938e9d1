public partial class ActorState : SyncedEntity
{
    public partial struct ActorStateData : ISerializable
    {
        public void Read(pl stream)
        {
            // The phase is packed into the 0..5 range. An enum value outside that range cannot
            // round-trip.
            Kind = (ActorState.ActorPhase)pm.ecv(stream, 0, 5);
            Position = pn.edp(stream);
            Direction = pn.edv(stream);
            TargetId = pn.een(stream);
            EntityId = pn.eee(stream);
        }

        public void Write(pl stream)
        {
            pm.ecw(stream, (int)Kind, 0, 5);
            pn.edo(stream, Position);
            pn.edu(stream, Direction);
            pn.eem(stream, TargetId);
            pn.eed(stream, EntityId);
        }

        public int GetSize()
        {
            // Adds one term for each field, in the same order as Write.
            return BitCounter.IntBits(0, 5) + SizeTable.PositionSize() + SizeTable.DirectionSize() + SizeTable.IdSize() + SizeTable.IntSize();
        }
    }
}
