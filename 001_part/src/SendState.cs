using UnityEngine;

public abstract class InputCommand<T>
{
    public ulong Stamp;

    public int Tick;

    public bool IsPredicted;

    public int ObjectId = -1;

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

    public static AimInput FromCommand ( EntityMessage message )
    {
        var res = new AimInput();

        res.Stamp = message.bi;
        res.Tick = message.bj;
        res.IsPredicted = false;
        res.ObjectId = message.bl;

        res.Aim = message.n;
        res.Fire = message.ba;
        res.Reload = message.bb;
        res.Interact = message.bc;
        res.Special = message.bd;

        return res;
    }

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

    public static ButtonInput FromCommand ( ho message )
    {
        var res = new ButtonInput();

        res.Stamp = message.bi;
        res.Tick = message.bj;
        res.IsPredicted = false;
        res.ObjectId = message.h ? 0 : 1;

        res.Up = message.be;
        res.Down = message.Down;
        res.Left = message.bf;
        res.Right = message.bg;
        res.Confirm = message.Confirm;
        res.Cancel = message.Cancel;
        res.Jump = message.bh;

        return res;
    }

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

    public override void CopyFrom ( ButtonInput state )
    {
    }
}

public static class InputSender
{
    public static void SendButtonInput ( PlayerSelectPanel panel, bool up, bool down, bool left, bool right, bool confirm, bool cancel, bool jump )
    {
        var message = new ho();
        if (MomentDriver.HudController())
            message.bj = MomentDriver.HudController().FrameCount();
        else if (NetworkDriver.Instance())
            message.bj = NetworkDriver.Instance().CurrentTick();

        message.h = panel.IsRightSide;

        if (GameSession.Instance().IsInputBlocked())
        {
            MessageSender.Send(message, ez.OnlyServer, 0ul);
            return;
        }

        message.be = up;
        message.Down = down;
        message.bf = left;
        message.bg = right;
        message.Confirm = confirm;
        message.Cancel = cancel;
        message.bh = jump;

        MessageSender.Send(message, ez.OnlyServer, 0ul);
    }

    public static void SendAimInput ( Character pawn, Vector2 aim, bool fire, bool reload, bool interact, bool special )
    {
        var message = new EntityMessage();
        if (MomentDriver.HudController())
            message.bj = MomentDriver.HudController().FrameCount();
        else if (NetworkDriver.Instance())
            message.bj = NetworkDriver.Instance().CurrentTick();

        message.bl = pawn.GetId();

        if (GameSession.Instance().IsInputBlocked())
        {
            MessageSender.Send(message, ez.OnlyServer, 0ul);
            return;
        }

        message.n = aim;
        message.ba = fire;
        message.bb = reload;
        message.bc = interact;
        message.bd = special;

        MessageSender.Send(message, ez.OnlyServer, 0ul);
    }
}
