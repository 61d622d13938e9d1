/// <summary>
/// The day/night cycle's state.
/// </summary>
public partial class BattleDayCycle
{
    /// <summary>
    /// Disabled until StartBattle and after a player lost; Day counts 1800 ticks, FadeInNight 120,
    /// PubgDown lasts until the falling attack hits, FadeInDay 120.
    /// </summary>
    public enum DayPhase
    {
        Disable,
        Day,
        FadeInNight,
        PubgDown,
        FadeInDay
    }

    private BattleDayCycle.DayPhase phase;
}
