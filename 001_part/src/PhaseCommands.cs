/// <summary>
/// Maps each phase event to one call on the BattleDayCycle from MatchManager.GetPhaseController:
/// ToDay stops the charge, FadeInNight begins it, PubgDown plays the charge attack, FadeInDay
/// aborts it, and Attack passes the fighter's Character to OnChargeOver.
/// </summary>
public static class PhaseCommands
{
        public static void ToDay()
        {
            MatchManager.GetPhaseController().StopCharge();
        }


        public static void FadeInNight()
        {
            MatchManager.GetPhaseController().BeginCharge();
        }


        public static void PubgDown()
        {
            MatchManager.GetPhaseController().PlayChargeAttack();
        }

        public static void Attack(int fighterId)
        {
            BattleDayCycle controller = MatchManager.GetPhaseController();
            Character fightPlayer = MatchManager.GetFight(fighterId);
            controller.OnChargeOver(fightPlayer);
        }


        public static void FadeInDay()
        {
            MatchManager.GetPhaseController().AbortCharge();
        }
}
