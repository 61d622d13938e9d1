/*
 * Exposes a Rewired controller template through IGamepadTemplate, where each accessor passes a
 * fixed element id to the inherited GetElement and returns the element typed as a button, axis,
 * thumbstick or directional-pad interface. Ids 4 to 16 are each returned by two consecutive
 * accessors, and the Alias constants name those same ids a second time. Two thumbsticks and one
 * directional pad follow at ids 23 to 25. The accessors are explicit interface implementations,
 * reachable only through an IGamepadTemplate reference, and the class holds no instance state
 * beyond what its base keeps from the payload.
 */
using System;
using Rewired;
public sealed class GamepadTemplate : ControllerTemplate, IGamepadTemplate, IControllerTemplate
{
	/// <summary>
	/// Guid cannot be const in C#, so the identifier is a static readonly field shared by all
	/// instances.
	/// </summary>
	public static readonly Guid TemplateGuid = new Guid("84d843d1-16a1-4771-8dfa-62ead216a629");

	/// <summary>
	/// As const fields, these values are compiled into any caller, so renumbering requires
	/// rebuilding callers and updating the accessors below.
	/// </summary>
	public const int Element0 = 0;
	public const int Element1 = 1;
	public const int Element2 = 2;
	public const int Element3 = 3;
	public const int Element4 = 4;
	/// <summary>
	/// Each Alias constant equals the constant just above it, so both names resolve to one element
	/// id, matching the accessor pairs that share an id.
	/// </summary>
	public const int Element4Alias = 4;
	public const int Element5 = 5;
	public const int Element5Alias = 5;
	public const int Element6 = 6;
	public const int Element6Alias = 6;
	public const int Element7 = 7;
	public const int Element7Alias = 7;
	public const int Element8 = 8;
	public const int Element8Alias = 8;
	public const int Element9 = 9;
	public const int Element9Alias = 9;
	public const int Element10 = 10;
	public const int Element10Alias = 10;
	public const int Element11 = 11;
	public const int Element11Alias = 11;
	public const int Element12 = 12;
	public const int Element12Alias = 12;
	public const int Element13 = 13;
	public const int Element13Alias = 13;
	public const int Element14 = 14;
	public const int Element14Alias = 14;
	public const int Element15 = 15;
	public const int Element15Alias = 15;
	public const int Element16 = 16;
	public const int Element16Alias = 16;
	public const int Element17 = 17;
	public const int Element18 = 18;
	public const int Element19 = 19;
	public const int Element20 = 20;
	public const int Element21 = 21;
	public const int Element22 = 22;
	public const int Element23 = 23;
	public const int Element24 = 24;
	public const int Element25 = 25;

	/// <summary>
	/// From here to Button22, accessors come in pairs that read the same id; Button01 and Button02
	/// both return element 4.
	/// </summary>
	IControllerTemplateButton IGamepadTemplate.Button01()
	{
		return GetElement<IControllerTemplateButton>(4);
	}

	IControllerTemplateButton IGamepadTemplate.Button02()
	{
		return GetElement<IControllerTemplateButton>(4);
	}

	IControllerTemplateButton IGamepadTemplate.Button03()
	{
		return GetElement<IControllerTemplateButton>(5);
	}

	IControllerTemplateButton IGamepadTemplate.Button04()
	{
		return GetElement<IControllerTemplateButton>(5);
	}

	IControllerTemplateButton IGamepadTemplate.Button05()
	{
		return GetElement<IControllerTemplateButton>(6);
	}

	IControllerTemplateButton IGamepadTemplate.Button06()
	{
		return GetElement<IControllerTemplateButton>(6);
	}

	IControllerTemplateButton IGamepadTemplate.Button07()
	{
		return GetElement<IControllerTemplateButton>(7);
	}

	IControllerTemplateButton IGamepadTemplate.Button08()
	{
		return GetElement<IControllerTemplateButton>(7);
	}

	IControllerTemplateButton IGamepadTemplate.Button09()
	{
		return GetElement<IControllerTemplateButton>(8);
	}

	IControllerTemplateButton IGamepadTemplate.Button10()
	{
		return GetElement<IControllerTemplateButton>(8);
	}

	IControllerTemplateButton IGamepadTemplate.Button11()
	{
		return GetElement<IControllerTemplateButton>(9);
	}

	IControllerTemplateButton IGamepadTemplate.Button12()
	{
		return GetElement<IControllerTemplateButton>(9);
	}

	IControllerTemplateButton IGamepadTemplate.Button13()
	{
		return GetElement<IControllerTemplateButton>(10);
	}

	IControllerTemplateButton IGamepadTemplate.Button14()
	{
		return GetElement<IControllerTemplateButton>(10);
	}

	/// <summary>
	/// The axes follow the same pairing: Axis01 and Axis02 read id 11, and Axis03 and Axis04 read
	/// id 13, between the button pairs on ids 10, 12 and 14.
	/// </summary>
	IControllerTemplateAxis IGamepadTemplate.Axis01()
	{
		return GetElement<IControllerTemplateAxis>(11);
	}

	IControllerTemplateAxis IGamepadTemplate.Axis02()
	{
		return GetElement<IControllerTemplateAxis>(11);
	}

	IControllerTemplateButton IGamepadTemplate.Button15()
	{
		return GetElement<IControllerTemplateButton>(12);
	}

	IControllerTemplateButton IGamepadTemplate.Button16()
	{
		return GetElement<IControllerTemplateButton>(12);
	}

	IControllerTemplateAxis IGamepadTemplate.Axis03()
	{
		return GetElement<IControllerTemplateAxis>(13);
	}

	IControllerTemplateAxis IGamepadTemplate.Axis04()
	{
		return GetElement<IControllerTemplateAxis>(13);
	}

	/// <summary>
	/// Button17 to Button22 read ids 14 to 16, the last paired ids.
	/// </summary>
	IControllerTemplateButton IGamepadTemplate.Button17()
	{
		return GetElement<IControllerTemplateButton>(14);
	}

	IControllerTemplateButton IGamepadTemplate.Button18()
	{
		return GetElement<IControllerTemplateButton>(14);
	}

	IControllerTemplateButton IGamepadTemplate.Button19()
	{
		return GetElement<IControllerTemplateButton>(15);
	}

	IControllerTemplateButton IGamepadTemplate.Button20()
	{
		return GetElement<IControllerTemplateButton>(15);
	}

	IControllerTemplateButton IGamepadTemplate.Button21()
	{
		return GetElement<IControllerTemplateButton>(16);
	}

	IControllerTemplateButton IGamepadTemplate.Button22()
	{
		return GetElement<IControllerTemplateButton>(16);
	}

	/// <summary>
	/// Each thumbstick has a single accessor, reading id 23 or 24.
	/// </summary>
	IControllerTemplateThumbStick IGamepadTemplate.ThumbStick01()
	{
		return GetElement<IControllerTemplateThumbStick>(23);
	}

	IControllerTemplateThumbStick IGamepadTemplate.ThumbStick02()
	{
		return GetElement<IControllerTemplateThumbStick>(24);
	}

	IControllerTemplateDPad IGamepadTemplate.DPad01()
	{
		return GetElement<IControllerTemplateDPad>(25);
	}

	/// <summary>
	/// The payload is forwarded to the base unchanged.
	/// </summary>
	public GamepadTemplate(object payload)
		: base(payload)
	{
	}
}
