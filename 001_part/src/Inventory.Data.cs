public partial class Inventory
{
    public partial struct ItemSlotData
    {
        /// <summary>
        /// The BodyPart value that this item slot data carries.
        /// </summary>
        public BodyPart Slot;
    }
}
