public partial class GroundEnemy : SyncedEntity, IMover
{
    public partial struct HitEvent : ISerializable
    {
        /// <summary>
        /// The hit kind range is 0..3. Widening it changes the bit width in GetSize as well.
        /// </summary>
        public void Read(pl stream)
        {
            Kind = (GroundEnemy.HitKind)pm.ecv(stream, 0, 3);
            Position = global::pn.edp(stream);
            Direction = global::pn.edv(stream);
        }

        public void Write(pl stream)
        {
            pm.ecw(stream, (int)Kind, 0, 3);
            global::pn.edo(stream, Position);
            global::pn.edu(stream, Direction);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 3) + SizeTable.PositionSize() + SizeTable.DirectionSize();
        }
    }
}
