/*
 * Exposes a Rewired controller template through IJoystickTemplate: each accessor passes a fixed
 * numeric element id to the inherited GetElement and returns the result typed as an axis, button
 * or directional-pad interface. The public Element constants publish those ids so other code can
 * address elements by number. The accessors are explicit interface implementations, so they can
 * only be reached through an IJoystickTemplate reference or a cast to it, not through the class
 * type. Ids 0–3 serve the axes, 4–38 together with 43 and 44 the buttons, and 45 the directional
 * pad. The class adds no instance state of its own; everything else comes from the payload handed
 * to the base constructor.
 */
using System;
using Rewired;
public sealed class ExtendedGamepadTemplate : ControllerTemplate, IJoystickTemplate, IControllerTemplate
{
	/// <summary>
	/// A Guid cannot be a C# constant, so the identifier is a static readonly field, created once
	/// per type and shared by every instance.
	/// </summary>
	public static readonly Guid TemplateGuid = new Guid("84d843d1-16a1-4771-8dfa-62ead216a629");

	/// <summary>
	/// These are const fields, so their values are copied into every assembly that uses them;
	/// changing a number means rebuilding those callers and keeping the accessors below in step.
	/// </summary>
	public const int Element0 = 0;
	public const int Element1 = 1;
	public const int Element2 = 2;
	public const int Element3 = 3;
	public const int Element4 = 4;
	public const int Element5 = 5;
	public const int Element6 = 6;
	public const int Element7 = 7;
	public const int Element8 = 8;
	public const int Element9 = 9;
	public const int Element10 = 10;
	public const int Element11 = 11;
	public const int Element12 = 12;
	public const int Element13 = 13;
	public const int Element14 = 14;
	public const int Element15 = 15;
	public const int Element16 = 16;
	public const int Element17 = 17;
	public const int Element18 = 18;
	public const int Element19 = 19;
	public const int Element20 = 20;
	public const int Element21 = 21;
	public const int Element22 = 22;
	public const int Element23 = 23;
	public const int Element24 = 24;
	public const int Element25 = 25;
	public const int Element26 = 26;
	public const int Element27 = 27;
	public const int Element28 = 28;
	public const int Element29 = 29;
	public const int Element30 = 30;
	public const int Element31 = 31;
	public const int Element32 = 32;
	public const int Element33 = 33;
	public const int Element34 = 34;
	public const int Element35 = 35;
	/// <summary>
	/// Declaration order has no effect on const values: Element44 and Element43 sit among the lower
	/// ids because Button33 reads id 44 and Button37 reads id 43, out of numeric sequence.
	/// </summary>
	public const int Element44 = 44;
	public const int Element36 = 36;
	public const int Element37 = 37;
	public const int Element38 = 38;
	public const int Element43 = 43;
	public const int Element39 = 39;
	public const int Element40 = 40;
	public const int Element41 = 41;
	public const int Element42 = 42;
	public const int Element45 = 45;

	/// <summary>
	/// The four axis accessors read ids 0 to 3 in order, so AxisN reads id N−1; for example, Axis04
	/// reads 3.
	/// </summary>
	IControllerTemplateAxis IJoystickTemplate.Axis01()
	{
		return GetElement<IControllerTemplateAxis>(0);
	}

	IControllerTemplateAxis IJoystickTemplate.Axis02()
	{
		return GetElement<IControllerTemplateAxis>(1);
	}

	IControllerTemplateAxis IJoystickTemplate.Axis03()
	{
		return GetElement<IControllerTemplateAxis>(2);
	}

	IControllerTemplateAxis IJoystickTemplate.Axis04()
	{
		return GetElement<IControllerTemplateAxis>(3);
	}

	/// <summary>
	/// Buttons start right after the axes, so ButtonN reads id N+3 up to Button32, which reads 35.
	/// </summary>
	IControllerTemplateButton IJoystickTemplate.Button01()
	{
		return GetElement<IControllerTemplateButton>(4);
	}

	IControllerTemplateButton IJoystickTemplate.Button02()
	{
		return GetElement<IControllerTemplateButton>(5);
	}

	IControllerTemplateButton IJoystickTemplate.Button03()
	{
		return GetElement<IControllerTemplateButton>(6);
	}

	IControllerTemplateButton IJoystickTemplate.Button04()
	{
		return GetElement<IControllerTemplateButton>(7);
	}

	IControllerTemplateButton IJoystickTemplate.Button05()
	{
		return GetElement<IControllerTemplateButton>(8);
	}

	IControllerTemplateButton IJoystickTemplate.Button06()
	{
		return GetElement<IControllerTemplateButton>(9);
	}

	IControllerTemplateButton IJoystickTemplate.Button07()
	{
		return GetElement<IControllerTemplateButton>(10);
	}

	IControllerTemplateButton IJoystickTemplate.Button08()
	{
		return GetElement<IControllerTemplateButton>(11);
	}

	IControllerTemplateButton IJoystickTemplate.Button09()
	{
		return GetElement<IControllerTemplateButton>(12);
	}

	IControllerTemplateButton IJoystickTemplate.Button10()
	{
		return GetElement<IControllerTemplateButton>(13);
	}

	IControllerTemplateButton IJoystickTemplate.Button11()
	{
		return GetElement<IControllerTemplateButton>(14);
	}

	IControllerTemplateButton IJoystickTemplate.Button12()
	{
		return GetElement<IControllerTemplateButton>(15);
	}

	IControllerTemplateButton IJoystickTemplate.Button13()
	{
		return GetElement<IControllerTemplateButton>(16);
	}

	IControllerTemplateButton IJoystickTemplate.Button14()
	{
		return GetElement<IControllerTemplateButton>(17);
	}

	IControllerTemplateButton IJoystickTemplate.Button15()
	{
		return GetElement<IControllerTemplateButton>(18);
	}

	IControllerTemplateButton IJoystickTemplate.Button16()
	{
		return GetElement<IControllerTemplateButton>(19);
	}

	IControllerTemplateButton IJoystickTemplate.Button17()
	{
		return GetElement<IControllerTemplateButton>(20);
	}

	IControllerTemplateButton IJoystickTemplate.Button18()
	{
		return GetElement<IControllerTemplateButton>(21);
	}

	IControllerTemplateButton IJoystickTemplate.Button19()
	{
		return GetElement<IControllerTemplateButton>(22);
	}

	IControllerTemplateButton IJoystickTemplate.Button20()
	{
		return GetElement<IControllerTemplateButton>(23);
	}

	IControllerTemplateButton IJoystickTemplate.Button21()
	{
		return GetElement<IControllerTemplateButton>(24);
	}

	IControllerTemplateButton IJoystickTemplate.Button22()
	{
		return GetElement<IControllerTemplateButton>(25);
	}

	IControllerTemplateButton IJoystickTemplate.Button23()
	{
		return GetElement<IControllerTemplateButton>(26);
	}

	IControllerTemplateButton IJoystickTemplate.Button24()
	{
		return GetElement<IControllerTemplateButton>(27);
	}

	IControllerTemplateButton IJoystickTemplate.Button25()
	{
		return GetElement<IControllerTemplateButton>(28);
	}

	IControllerTemplateButton IJoystickTemplate.Button26()
	{
		return GetElement<IControllerTemplateButton>(29);
	}

	IControllerTemplateButton IJoystickTemplate.Button27()
	{
		return GetElement<IControllerTemplateButton>(30);
	}

	IControllerTemplateButton IJoystickTemplate.Button28()
	{
		return GetElement<IControllerTemplateButton>(31);
	}

	IControllerTemplateButton IJoystickTemplate.Button29()
	{
		return GetElement<IControllerTemplateButton>(32);
	}

	IControllerTemplateButton IJoystickTemplate.Button30()
	{
		return GetElement<IControllerTemplateButton>(33);
	}

	IControllerTemplateButton IJoystickTemplate.Button31()
	{
		return GetElement<IControllerTemplateButton>(34);
	}

	IControllerTemplateButton IJoystickTemplate.Button32()
	{
		return GetElement<IControllerTemplateButton>(35);
	}

	/// <summary>
	/// Button33 breaks the N+3 pattern by reading id 44, and Button34 to Button36 then read 36 to
	/// 38 (N+2), so a button's id cannot be derived from its number alone.
	/// </summary>
	IControllerTemplateButton IJoystickTemplate.Button33()
	{
		return GetElement<IControllerTemplateButton>(44);
	}

	IControllerTemplateButton IJoystickTemplate.Button34()
	{
		return GetElement<IControllerTemplateButton>(36);
	}

	IControllerTemplateButton IJoystickTemplate.Button35()
	{
		return GetElement<IControllerTemplateButton>(37);
	}

	IControllerTemplateButton IJoystickTemplate.Button36()
	{
		return GetElement<IControllerTemplateButton>(38);
	}

	/// <summary>
	/// Button37 reads id 43 rather than 39, the next id in sequence.
	/// </summary>
	IControllerTemplateButton IJoystickTemplate.Button37()
	{
		return GetElement<IControllerTemplateButton>(43);
	}

	/// <summary>
	/// The directional pad reads id 45, the highest constant; the generic argument selects the
	/// interface the element is returned as.
	/// </summary>
	IControllerTemplateDPad IJoystickTemplate.DPad01()
	{
		return GetElement<IControllerTemplateDPad>(45);
	}

	/// <summary>
	/// The payload goes to the base unchanged; this constructor does no other work.
	/// </summary>
	public ExtendedGamepadTemplate(object payload)
		: base(payload)
	{
	}
}
