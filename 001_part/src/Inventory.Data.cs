public partial class Inventory
{
    public partial struct ItemSlotData
    {
        public de Slot;

        public de uw { get => Slot; set => Slot = value; }
    }
}
