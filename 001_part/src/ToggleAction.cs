/// <summary>
/// Flips the weapon's button colour at a fixed interval
/// </summary>
[Action(HitType.Toggle)]
public class ToggleAction : ActionBase4
{
    /// <summary>
    /// Starts at zero, so the first tick flips toggled to true; after that it flips every 150
    /// ticks.
    /// </summary>
    private int tickCounter;
    private const int ToggleInterval = 150;
    private bool toggled;
    private ButtonColorController colorController;

    public bool IsToggled
    {
        get { return toggled; }
    }

    protected override void OnAttached()
    {
        Character character = (Character)owner;
        colorController = character.Weapon.GetComponent<ButtonColorController>();
    }

    protected override void OnDataChanged(ISerializable actionData)
    {
    }

    public override ISerializable CreateData()
    {
        return new ToggleData { toggled = toggled };
    }

    public override void ApplyData(ISerializable actionData)
    {
        ToggleData toggleData = (ToggleData)actionData;
        // Only the flag is restored. The countdown keeps its local value, so the next flip can
        // come at a different tick than on the side that wrote the data.
        toggled = toggleData.toggled;
        colorController.SetState(toggleData.toggled);
    }

    protected override bool OnTick()
    {
        tickCounter--;
        if (tickCounter <= 0)
        {
            tickCounter = ToggleInterval;
            toggled = !toggled;
        }

        // The colour is set on every tick, not only when the flag flips.
        colorController.SetState(toggled);
        return false;
    }

    protected override void OnDetach()
    {
    }

    public struct ToggleData : ISerializable
    {
        public bool toggled;

        public void Read(StateStream stream)
        {
            toggled = stream.ReadBool();
        }

        public void Write(StateStream stream)
        {
            stream.WriteBool(toggled);
        }

        public int GetSize()
        {
            return 1;
        }
    }
}
