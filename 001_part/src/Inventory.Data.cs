public partial class Inventory
{
    public partial struct ItemSlotData
    {
        public BodyPart Slot;

        public BodyPart uw { get => Slot; set => Slot = value; }
    }
}
