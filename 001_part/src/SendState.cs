/*
 * Defines the input records that InputQueue buffers and the helpers that send raw input to the
 * server. InputCommand carries the tick, the sender stamp, the owning object and a predicted flag.
 * AimInput and ButtonInput build themselves from received messages and define how two inputs merge
 * and what a predicted input copies. InputSender stamps each outgoing message with the current
 * frame and sends it to the server only.
 */
using UnityEngine;

public abstract class InputCommand<T>
{
    public ulong Stamp;

    public int Tick;

    public bool IsPredicted;

    /// <summary>
    /// -1 until set from a message; MergeFrom only combines inputs whose ObjectId is equal.
    /// </summary>
    public int ObjectId = -1;

    /// <summary>
    /// MergeFrom folds the argument's input into this one; CopyFrom fills a predicted entry from
    /// the last real input.
    /// </summary>
    public abstract void MergeFrom ( T state );

    public abstract void CopyFrom ( T state );
}

public class AimInput : InputCommand<AimInput>
{
    public Vector2 Aim;

    public bool Fire;

    public bool Reload;

    public bool Interact;

    public bool Special;

    /// <summary>
    /// Stamp takes the sender's Steam ID and ObjectId takes the fighter ID; IsPredicted is false
    /// because the input came from a real message.
    /// </summary>
    public static AimInput FromCommand ( EntityMessage message )
    {
        var res = new AimInput();

        res.Stamp = message.SenderSteamId;
        res.Tick = message.Tick;
        res.IsPredicted = false;
        res.ObjectId = message.FighterId;

        res.Aim = message.Aim;
        res.Fire = message.Fire;
        res.Reload = message.Reload;
        res.Interact = message.Interact;
        res.Special = message.Special;

        return res;
    }

    /// <summary>
    /// Inputs for another object are ignored. Flags are OR-ed, so a press in either input survives,
    /// while Aim takes the argument's value.
    /// </summary>
    public override void MergeFrom ( AimInput state )
    {
        if (ObjectId != state.ObjectId)
            return;

        Aim = state.Aim;
        Fire |= state.Fire;
        Reload |= state.Reload;
        Interact |= state.Interact;
        Special |= state.Special;
    }

    /// <summary>
    /// Predicted aim inputs repeat only Aim and Reload; Fire, Interact and Special stay false.
    /// </summary>
    public override void CopyFrom ( AimInput state )
    {
        Aim = state.Aim;
        Reload = state.Reload;
    }
}

public class ButtonInput : InputCommand<ButtonInput>
{
    public bool Up;

    public bool Down;

    public bool Left;

    public bool Right;

    public bool Confirm;

    public bool Cancel;

    public bool Jump;

    public static ButtonInput FromCommand ( ButtonMessage message )
    {
        var res = new ButtonInput();

        res.Stamp = message.SenderSteamId;
        res.Tick = message.Tick;
        res.IsPredicted = false;
        // A left-side panel maps to object 0 and a right-side panel to object 1.
        res.ObjectId = message.IsLeft ? 0 : 1;

        res.Up = message.Up;
        res.Down = message.Down;
        res.Left = message.Left;
        res.Right = message.Right;
        res.Confirm = message.Confirm;
        res.Cancel = message.Cancel;
        res.Jump = message.Jump;

        return res;
    }

    /// <summary>
    /// Direction, confirm and cancel presses are OR-ed; Jump takes the argument's value.
    /// </summary>
    public override void MergeFrom ( ButtonInput state )
    {
        if (ObjectId != state.ObjectId)
            return;

        Up |= state.Up;
        Down |= state.Down;
        Left |= state.Left;
        Right |= state.Right;
        Confirm |= state.Confirm;
        Cancel |= state.Cancel;
        Jump = state.Jump;
    }

    /// <summary>
    /// Empty, so a predicted ButtonInput keeps every button false.
    /// </summary>
    public override void CopyFrom ( ButtonInput state )
    {
    }
}

public static class InputSender
{
    public static void SendButtonInput ( PlayerSelectPanel panel, bool up, bool down, bool left, bool right, bool confirm, bool cancel, bool jump )
    {
        var message = new ButtonMessage();
        // The tick comes from MomentDriver when one exists, otherwise from NetworkDriver; with
        // neither, it keeps the message's default.
        if (MomentDriver.Instance())
            message.Tick = MomentDriver.Instance().FrameCount();
        else if (NetworkDriver.Instance())
            message.Tick = NetworkDriver.Instance().CurrentTick();

        message.IsLeft = panel.IsLeftSide;

        // While input is blocked, the message is still sent with its tick and side but with no
        // button values set.
        if (GameSession.Instance().IsInputBlocked())
        {
            MessageSender.Send(message, MessageTarget.OnlyServer, 0ul);
            return;
        }

        message.Up = up;
        message.Down = down;
        message.Left = left;
        message.Right = right;
        message.Confirm = confirm;
        message.Cancel = cancel;
        message.Jump = jump;

        MessageSender.Send(message, MessageTarget.OnlyServer, 0ul);
    }

    public static void SendAimInput ( Character pawn, Vector2 aim, bool fire, bool reload, bool interact, bool special )
    {
        var message = new EntityMessage();
        if (MomentDriver.Instance())
            message.Tick = MomentDriver.Instance().FrameCount();
        else if (NetworkDriver.Instance())
            message.Tick = NetworkDriver.Instance().CurrentTick();

        message.FighterId = pawn.GetId();

        // While input is blocked, only the tick and fighter ID are filled before sending.
        if (GameSession.Instance().IsInputBlocked())
        {
            MessageSender.Send(message, MessageTarget.OnlyServer, 0ul);
            return;
        }

        message.Aim = aim;
        message.Fire = fire;
        message.Reload = reload;
        message.Interact = interact;
        message.Special = special;

        MessageSender.Send(message, MessageTarget.OnlyServer, 0ul);
    }
}
