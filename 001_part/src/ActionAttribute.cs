using System;

/// <summary>
/// Marks an action class with its kind
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ActionAttribute : Attribute
{
    private readonly ActionBase4.ActionKind kind;

    public ActionBase4.ActionKind Kind
    {
        get { return kind; }
    }

    public ActionAttribute(ActionBase4.ActionKind kind)
    {
        this.kind = kind;
    }
}
