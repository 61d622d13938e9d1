public partial class CharacterStats : SyncedEntity
{
    public partial struct CharacterStatsData : ISerializable
    {
        /// <summary>
        /// As a struct, Read fills this instance in place; calling it on a copy, such as a value
        /// returned by a property, leaves the original unchanged.
        /// </summary>
        public void Read(StateStream stream)
        {
            Position = ValueCodec.ReadPosition(stream);
            Angle = ValueCodec.ReadAngle(stream);
            this.Velocity = ValueCodec.ReadVector2(stream);
            MeasuredVelocity = ValueCodec.ReadVector2(stream);
            // FlightStage is last on the wire and bounded to 0..2, so an enum value above 2 needs
            // the bounds widened here, in Write and in GetSize together.
            this.FlightStage = (CharacterStats.StatKind)StreamCodec.ReadInt(stream, 0, 2);
        }

        public void Write(StateStream stream)
        {
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteAngle(stream, Angle);
            ValueCodec.WriteVector2(stream, this.Velocity);
            ValueCodec.WriteVector2(stream, MeasuredVelocity);
            StreamCodec.WriteInt(stream, (int)this.FlightStage, 0, 2);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.Vector2Size() + SizeTable.Vector2Size() + BitCounter.IntBits(0, 2);
        }
    }

    public partial struct CharacterEquipData : ISerializable
    {
        /// <summary>
        /// Kind is read before the hit fields, matching Write; the 0..2 bounds are shared by all
        /// three methods.
        /// </summary>
        public void Read(StateStream stream)
        {
            Kind = (CharacterStats.EquipSlot)StreamCodec.ReadInt(stream, 0, 2);
            HitLayer = ValueCodec.ReadLayer(stream);
            HitPoint = ValueCodec.ReadPosition(stream);
            HitNormal = ValueCodec.ReadDirection(stream);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, (int)Kind, 0, 2);
            ValueCodec.WriteLayer(stream, HitLayer);
            ValueCodec.WritePosition(stream, HitPoint);
            ValueCodec.WriteDirection(stream, HitNormal);
        }

        /// <summary>
        /// Adds one bounded int, a layer, a position and a direction, mirroring Write field for
        /// field.
        /// </summary>
        public int GetSize()
        {
            return BitCounter.IntBits(0, 2) + SizeTable.LayerSize() + SizeTable.PositionSize() + SizeTable.DirectionSize();
        }
    }
}
