public partial class Inventory
{
	public partial struct ItemSlotData
	{
		public de Slot;

		public de uw { get => this.Slot; set => this.Slot = value; }
	}
}
