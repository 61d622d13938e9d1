public partial class CharacterStats : SyncedEntity
{
    public partial struct CharacterStatsData : ISerializable
    {
        /// <summary>
        /// The field order here has to match Write: position, angle, velocity, acceleration, stat.
        /// </summary>
        public void Read(pl stream)
        {
            Position = pn.edp(stream);
            Angle = pn.edy(stream);
            // Velocity and acceleration are written with the same encoder, so their sizes in
            // GetSize are equal terms.
            this.Velocity = pn.edg(stream);
            MeasuredVelocity = pn.edg(stream);
            // The stat kind must stay within 0..2.
            this.FlightStage = (CharacterStats.StatKind)pm.ecv(stream, 0, 2);
        }

        public void Write(pl stream)
        {
            pn.edo(stream, Position);
            pn.edx(stream, Angle);
            pn.edf(stream, this.Velocity);
            pn.edf(stream, MeasuredVelocity);
            pm.ecw(stream, (int)this.FlightStage, 0, 2);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.Vector2Size() + SizeTable.Vector2Size() + BitCounter.IntBits(0, 2);
        }
    }

    public partial struct CharacterEquipData : ISerializable
    {
        /// <summary>
        /// Kind, item, offset, facing. This order is shared by Read, Write and GetSize.
        /// </summary>
        public void Read(pl stream)
        {
            Kind = (CharacterStats.EquipSlot)pm.ecv(stream, 0, 2);
            HitLayer = pn.efh(stream);
            HitPoint = pn.edp(stream);
            HitNormal = pn.edv(stream);
        }

        public void Write(pl stream)
        {
            pm.ecw(stream, (int)Kind, 0, 2);
            pn.efg(stream, HitLayer);
            pn.edo(stream, HitPoint);
            pn.edu(stream, HitNormal);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 2) + SizeTable.LayerSize() + SizeTable.PositionSize() + SizeTable.DirectionSize();
        }
    }
}
