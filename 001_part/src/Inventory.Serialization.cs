public partial class Inventory : SyncedEntity
{
    public partial struct ItemSlotData : ISerializable
    {
        /// <summary>
        /// Slot is the whole record: one int bounded to 0..3, so GetSize is just that int's size
        /// and all three methods must share those bounds.
        /// </summary>
        public void Read(StateStream stream)
        {
            Slot = (BodyPart)StreamCodec.ReadInt(stream, 0, 3);
        }

        public void Write(StateStream stream)
        {
            StreamCodec.WriteInt(stream, (int)Slot, 0, 3);
        }

        public int GetSize()
        {
            return BitCounter.IntBits(0, 3);
        }
    }
}
