/*
 * Declares the shared contracts the rest of the program codes against: a mover that exposes
 * position, two 2D physics bodies, velocity, team and player id and takes hits and timed statuses;
 * lifecycle and game-loop hooks; and ISerializable, the Read/Write/GetSize trio that the payload
 * structs in the serialization files implement. It also holds fixed serialization constants and
 * Rewired controller-template interfaces that name the buttons, axes, hats, sticks and throttles
 * of several device layouts. Nothing here carries state or logic; behaviour and call order are
 * left to implementers and callers.
 */
using System;
using Rewired;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// GroundEnemy declares this contract. ApplyStatus's null default for data is bound at the call
/// site from the declared type, so calls through IMover pass null whatever default an
/// implementation declares, and passing one of the payload structs as data boxes a copy, so the
/// callee's changes don't reach the caller's value.
/// </summary>
public interface IMover
{
    /// <summary>
    /// The meaning and valid range of level are set by each implementation; the interface adds no
    /// bounds.
    /// </summary>
    void SetSpeedLevel(int level);

    Vector2 GetPosition();

    Transform AttachedTransform();

    /// <summary>
    /// Body and SecondaryBody both return Rigidbody2D, so callers that move or query physics must
    /// choose which one; the interface does not say whether they may be the same object.
    /// </summary>
    Rigidbody2D Body();

    Rigidbody2D SecondaryBody();

    /// <summary>
    /// Velocity is a Vector2 and Speed a float; the interface does not tie Speed to Velocity's
    /// magnitude, so check the implementation before substituting one for the other.
    /// </summary>
    Vector2 Velocity();

    float Speed();

    /// <summary>
    /// A hurt (or heal) of the given kind and amount at a contact point with its normal.
    /// </summary>
    void ApplyHit(HurtType kind, int amount, Vector2 point, Vector2 normal);

    /// <summary>
    /// A timed status (an action of that kind) for the given seconds, with its payload.
    /// </summary>
    void ApplyStatus(HitType kind, float duration, ISerializable data = null);

    PlayerTeam GetTeam();

    int GetPlayerId();
}

/// <summary>
/// Any required order between SetLevel, Reset and Activate is left to the caller, since an
/// interface cannot enforce one.
/// </summary>
public interface ILifecycle
{
    void SetLevel(int level);

    void Reset();

    void Activate();
}

/// <summary>
/// Declared in the global namespace and unrelated to System.Runtime.Serialization.ISerializable,
/// which this file does not import. The stream has no field tags, so Read must take fields in the
/// same order and encodings Write emits, and GetSize must return the size of exactly what Write
/// produces, in the units SizeTable and BitCounter return.
/// </summary>
public interface ISerializable
{
    void Read(StateStream stream);

    void Write(StateStream stream);

    /// <summary>
    /// The structs in this document compute it as a sum of per-field sizes using the same int
    /// bounds as their Read and Write; EntityRecord adds its payload's size only when a payload
    /// exists.
    /// </summary>
    int GetSize();
}

/// <summary>
/// Constants only; nothing in this file reads them.
/// </summary>
public static class SerializationLimits
{
    public const int SecondsPerHour = 3600;

    /// <summary>
    /// 216000 is SecondsPerHour × 60 (3600 × 60), so a tick is one sixtieth of a second if both
    /// count the same hour.
    /// </summary>
    public const int TicksPerHour = 216000;

    public const float DefaultScale = 128f;

    public const int BufferSize = 25600;
}

public interface IPayloadTyped
{
    Type GetPayloadType();
}

/// <summary>
/// Internal, so only code in the same assembly can name or implement it; IsReady is get-only, so
/// the interface gives no way to set readiness.
/// </summary>
internal interface IReadyState
{
    bool IsReady { get; }
}

/// <summary>
/// Each member returns one Rewired template element; the numbers carry no function by themselves,
/// and declaration order interleaves kinds, so Axis01 and Axis02 sit between Button14 and Button15.
/// This layout has 22 buttons, 4 axes, 2 thumbsticks and one D-pad, all exposed as methods.
/// </summary>
public interface IGamepadTemplate : IControllerTemplate
{
    IControllerTemplateButton Button01();

    IControllerTemplateButton Button02();

    IControllerTemplateButton Button03();

    IControllerTemplateButton Button04();

    IControllerTemplateButton Button05();

    IControllerTemplateButton Button06();

    IControllerTemplateButton Button07();

    IControllerTemplateButton Button08();

    IControllerTemplateButton Button09();

    IControllerTemplateButton Button10();

    IControllerTemplateButton Button11();

    IControllerTemplateButton Button12();

    IControllerTemplateButton Button13();

    IControllerTemplateButton Button14();

    IControllerTemplateAxis Axis01();

    IControllerTemplateAxis Axis02();

    IControllerTemplateButton Button15();

    IControllerTemplateButton Button16();

    IControllerTemplateAxis Axis03();

    IControllerTemplateAxis Axis04();

    IControllerTemplateButton Button17();

    IControllerTemplateButton Button18();

    IControllerTemplateButton Button19();

    IControllerTemplateButton Button20();

    IControllerTemplateButton Button21();

    IControllerTemplateButton Button22();

    IControllerTemplateThumbStick ThumbStick01();

    IControllerTemplateThumbStick ThumbStick02();

    IControllerTemplateDPad DPad01();
}

/// <summary>
/// Exposes 4 axes, 37 buttons and one D-pad as methods; Axis01 to Axis04 here are separate members
/// from the gamepad's axes of the same name, since the two are distinct interfaces.
/// </summary>
public interface IJoystickTemplate : IControllerTemplate
{
    IControllerTemplateAxis Axis01();

    IControllerTemplateAxis Axis02();

    IControllerTemplateAxis Axis03();

    IControllerTemplateAxis Axis04();

    IControllerTemplateButton Button01();

    IControllerTemplateButton Button02();

    IControllerTemplateButton Button03();

    IControllerTemplateButton Button04();

    IControllerTemplateButton Button05();

    IControllerTemplateButton Button06();

    IControllerTemplateButton Button07();

    IControllerTemplateButton Button08();

    IControllerTemplateButton Button09();

    IControllerTemplateButton Button10();

    IControllerTemplateButton Button11();

    IControllerTemplateButton Button12();

    IControllerTemplateButton Button13();

    IControllerTemplateButton Button14();

    IControllerTemplateButton Button15();

    IControllerTemplateButton Button16();

    IControllerTemplateButton Button17();

    IControllerTemplateButton Button18();

    IControllerTemplateButton Button19();

    IControllerTemplateButton Button20();

    IControllerTemplateButton Button21();

    IControllerTemplateButton Button22();

    IControllerTemplateButton Button23();

    IControllerTemplateButton Button24();

    IControllerTemplateButton Button25();

    IControllerTemplateButton Button26();

    IControllerTemplateButton Button27();

    IControllerTemplateButton Button28();

    IControllerTemplateButton Button29();

    IControllerTemplateButton Button30();

    IControllerTemplateButton Button31();

    IControllerTemplateButton Button32();

    IControllerTemplateButton Button33();

    IControllerTemplateButton Button34();

    IControllerTemplateButton Button35();

    IControllerTemplateButton Button36();

    IControllerTemplateButton Button37();

    IControllerTemplateDPad DPad01();
}

/// <summary>
/// The largest layout here: 63 buttons, 11 axes, one stick, 3 thumbsticks, 8 hats and 2 throttles,
/// all as methods. Numbering resumes after interleaved groups, such as Button55 following Axis08
/// and ThumbStick03 following Throttle02, so search by name rather than position.
/// </summary>
public interface IFlightStickTemplate : IControllerTemplate
{
    IControllerTemplateButton Button01();

    IControllerTemplateButton Button02();

    IControllerTemplateButton Button03();

    IControllerTemplateButton Button04();

    IControllerTemplateButton Button05();

    IControllerTemplateButton Button06();

    IControllerTemplateButton Button07();

    IControllerTemplateButton Button08();

    IControllerTemplateButton Button09();

    IControllerTemplateButton Button10();

    IControllerTemplateButton Button11();

    IControllerTemplateButton Button12();

    IControllerTemplateButton Button13();

    IControllerTemplateButton Button14();

    IControllerTemplateButton Button15();

    IControllerTemplateButton Button16();

    IControllerTemplateButton Button17();

    IControllerTemplateButton Button18();

    IControllerTemplateButton Button19();

    IControllerTemplateButton Button20();

    IControllerTemplateButton Button21();

    IControllerTemplateButton Button22();

    IControllerTemplateButton Button23();

    IControllerTemplateButton Button24();

    IControllerTemplateButton Button25();

    IControllerTemplateButton Button26();

    IControllerTemplateButton Button27();

    IControllerTemplateButton Button28();

    IControllerTemplateButton Button29();

    IControllerTemplateButton Button30();

    IControllerTemplateButton Button31();

    IControllerTemplateButton Button32();

    IControllerTemplateButton Button33();

    IControllerTemplateButton Button34();

    IControllerTemplateButton Button35();

    IControllerTemplateButton Button36();

    IControllerTemplateButton Button37();

    IControllerTemplateButton Button38();

    IControllerTemplateButton Button39();

    IControllerTemplateButton Button40();

    IControllerTemplateButton Button41();

    IControllerTemplateButton Button42();

    IControllerTemplateButton Button43();

    IControllerTemplateButton Button44();

    IControllerTemplateButton Button45();

    IControllerTemplateButton Button46();

    IControllerTemplateButton Button47();

    IControllerTemplateButton Button48();

    IControllerTemplateButton Button49();

    IControllerTemplateButton Button50();

    IControllerTemplateButton Button51();

    IControllerTemplateButton Button52();

    IControllerTemplateButton Button53();

    IControllerTemplateButton Button54();

    IControllerTemplateAxis Axis01();

    IControllerTemplateAxis Axis02();

    IControllerTemplateAxis Axis03();

    IControllerTemplateAxis Axis04();

    IControllerTemplateAxis Axis05();

    IControllerTemplateAxis Axis06();

    IControllerTemplateAxis Axis07();

    IControllerTemplateAxis Axis08();

    IControllerTemplateButton Button55();

    IControllerTemplateButton Button56();

    IControllerTemplateButton Button57();

    IControllerTemplateButton Button58();

    IControllerTemplateButton Button59();

    IControllerTemplateButton Button60();

    IControllerTemplateButton Button61();

    IControllerTemplateButton Button62();

    IControllerTemplateButton Button63();

    IControllerTemplateAxis Axis09();

    IControllerTemplateAxis Axis10();

    IControllerTemplateAxis Axis11();

    IControllerTemplateStick Stick01();

    IControllerTemplateThumbStick ThumbStick01();

    IControllerTemplateThumbStick ThumbStick02();

    IControllerTemplateHat Hat01();

    IControllerTemplateHat Hat02();

    IControllerTemplateHat Hat03();

    IControllerTemplateHat Hat04();

    IControllerTemplateThrottle Throttle01();

    IControllerTemplateThrottle Throttle02();

    IControllerTemplateThumbStick ThumbStick03();

    IControllerTemplateHat Hat05();

    IControllerTemplateHat Hat06();

    IControllerTemplateHat Hat07();

    IControllerTemplateHat Hat08();
}

/// <summary>
/// Unlike the three layouts above, this one and the two below expose elements as get-only
/// properties, so implementers write property getters and callers omit parentheses. It has 41
/// buttons, one yoke, 5 throttles and 2 hats.
/// </summary>
public interface IFlightYokeTemplate : IControllerTemplate
{
    IControllerTemplateButton Button01 { get; }

    IControllerTemplateButton Button02 { get; }

    IControllerTemplateButton Button03 { get; }

    IControllerTemplateButton Button04 { get; }

    IControllerTemplateButton Button05 { get; }

    IControllerTemplateButton Button06 { get; }

    IControllerTemplateButton Button07 { get; }

    IControllerTemplateButton Button08 { get; }

    IControllerTemplateButton Button09 { get; }

    IControllerTemplateButton Button10 { get; }

    IControllerTemplateButton Button11 { get; }

    IControllerTemplateButton Button12 { get; }

    IControllerTemplateButton Button13 { get; }

    IControllerTemplateButton Button14 { get; }

    IControllerTemplateButton Button15 { get; }

    IControllerTemplateButton Button16 { get; }

    IControllerTemplateButton Button17 { get; }

    IControllerTemplateButton Button18 { get; }

    IControllerTemplateButton Button19 { get; }

    IControllerTemplateButton Button20 { get; }

    IControllerTemplateButton Button21 { get; }

    IControllerTemplateButton Button22 { get; }

    IControllerTemplateButton Button23 { get; }

    IControllerTemplateButton Button24 { get; }

    IControllerTemplateButton Button25 { get; }

    IControllerTemplateButton Button26 { get; }

    IControllerTemplateButton Button27 { get; }

    IControllerTemplateButton Button28 { get; }

    IControllerTemplateButton Button29 { get; }

    IControllerTemplateButton Button30 { get; }

    IControllerTemplateButton Button31 { get; }

    IControllerTemplateButton Button32 { get; }

    IControllerTemplateButton Button33 { get; }

    IControllerTemplateButton Button34 { get; }

    IControllerTemplateButton Button35 { get; }

    IControllerTemplateButton Button36 { get; }

    IControllerTemplateButton Button37 { get; }

    IControllerTemplateButton Button38 { get; }

    IControllerTemplateButton Button39 { get; }

    IControllerTemplateButton Button40 { get; }

    IControllerTemplateButton Button41 { get; }

    IControllerTemplateYoke Yoke01 { get; }

    IControllerTemplateThrottle Throttle01 { get; }

    IControllerTemplateThrottle Throttle02 { get; }

    IControllerTemplateThrottle Throttle03 { get; }

    IControllerTemplateThrottle Throttle04 { get; }

    IControllerTemplateThrottle Throttle05 { get; }

    IControllerTemplateHat Hat01 { get; }

    IControllerTemplateHat Hat02 { get; }
}

/// <summary>
/// The smallest layout: three axes and nothing else, as get-only properties.
/// </summary>
public interface IPedalsTemplate : IControllerTemplate
{
    IControllerTemplateAxis Axis01 { get; }

    IControllerTemplateAxis Axis02 { get; }

    IControllerTemplateAxis Axis03 { get; }
}

/// <summary>
/// 4 axes, 32 buttons, 2 hats, 2 throttles and one IControllerTemplateStick6D, all as get-only
/// properties.
/// </summary>
public interface IHotasTemplate : IControllerTemplate
{
    IControllerTemplateAxis Axis01 { get; }

    IControllerTemplateAxis Axis02 { get; }

    IControllerTemplateAxis Axis03 { get; }

    IControllerTemplateAxis Axis04 { get; }

    IControllerTemplateButton Button01 { get; }

    IControllerTemplateButton Button02 { get; }

    IControllerTemplateButton Button03 { get; }

    IControllerTemplateButton Button04 { get; }

    IControllerTemplateButton Button05 { get; }

    IControllerTemplateButton Button06 { get; }

    IControllerTemplateButton Button07 { get; }

    IControllerTemplateButton Button08 { get; }

    IControllerTemplateButton Button09 { get; }

    IControllerTemplateButton Button10 { get; }

    IControllerTemplateButton Button11 { get; }

    IControllerTemplateButton Button12 { get; }

    IControllerTemplateButton Button13 { get; }

    IControllerTemplateButton Button14 { get; }

    IControllerTemplateButton Button15 { get; }

    IControllerTemplateButton Button16 { get; }

    IControllerTemplateButton Button17 { get; }

    IControllerTemplateButton Button18 { get; }

    IControllerTemplateButton Button19 { get; }

    IControllerTemplateButton Button20 { get; }

    IControllerTemplateButton Button21 { get; }

    IControllerTemplateButton Button22 { get; }

    IControllerTemplateButton Button23 { get; }

    IControllerTemplateButton Button24 { get; }

    IControllerTemplateButton Button25 { get; }

    IControllerTemplateButton Button26 { get; }

    IControllerTemplateButton Button27 { get; }

    IControllerTemplateButton Button28 { get; }

    IControllerTemplateButton Button29 { get; }

    IControllerTemplateButton Button30 { get; }

    IControllerTemplateButton Button31 { get; }

    IControllerTemplateButton Button32 { get; }

    IControllerTemplateHat Hat01 { get; }

    IControllerTemplateHat Hat02 { get; }

    IControllerTemplateThrottle Throttle01 { get; }

    IControllerTemplateThrottle Throttle02 { get; }

    IControllerTemplateStick6D Stick6D01 { get; }
}

/// <summary>
/// Three hooks with no state; the interface cannot enforce that Initialize runs before Update or
/// that Shutdown runs last.
/// </summary>
public interface IGameLoop
{
    void Initialize();

    void Update();

    void Shutdown();
}
