public partial class CharacterStats
{
    /// <summary>
    /// Flight stage of the thrown weapon: idle at the fighter, going out, or returning.
    /// </summary>
    private StatKind flightStage;
}
