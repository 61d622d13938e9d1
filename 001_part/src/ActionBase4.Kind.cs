global using HitType = ActionBase4.ActionKind;

public abstract partial class ActionBase4
{
    /// <summary>
    /// Kind of a timed action. A status given by IMover.ApplyStatus (HitType) is the action of
    /// that kind; each action class carries its kind in an ActionAttribute.
    /// </summary>
    public enum ActionKind
    {
        Damage,
        PoisonGreen,
        PoisonRed,
        Burning,
        Shock,
        IgnoreInput,
        Hitback,
        BowAdvance,
        QKYZ,
        GuanDaoAdvance,
        Jian,
        ChargeShot,
        RotatingBlast,
        SpinBlade,
        SpinningDamage,
        Toggle,
        Targeting,
        VelocityDash,
        _End
    }
}
