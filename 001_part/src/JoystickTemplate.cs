/*
 * Exposes a Rewired controller template through the IFlightStickTemplate interface. Each button,
 * axis, stick, thumb stick, hat and throttle accessor is a one-line call to the inherited
 * GetElement<T> with a fixed element index. The integer constants name those indices. Most
 * accessors pass a constant, but Button01 to Button03 and Button05 to Button08 pass integer
 * literals of equal value. The type holds no instance fields, so the accessors read only state
 * kept by the base class. The mapping from accessor number to element index is not a fixed offset,
 * so changing it means editing each affected line.
 */
using System;
using Rewired;
using Rewired.Data.Mapping;

/// <summary>
/// Sealed, so no subclass can override or extend the index mapping. Every IFlightStickTemplate
/// member here is implemented explicitly. A caller can reach Button01, Axis01 and the rest only
/// through a reference typed as IFlightStickTemplate, or after casting to it, and not through a
/// JoystickTemplate variable.
/// </summary>
public sealed class JoystickTemplate : Rewired.ControllerTemplate, IFlightStickTemplate, Rewired.IControllerTemplate {
	/// <summary>
	/// The number in each constant's name equals its value, so ElementIndex154 is 154. Because
	/// these are public const, any other assembly that reads one copies the value into its own
	/// build at compile time, and changing a value here only reaches it after it is rebuilt. No
	/// constants exist for 16, 17, 47, 48, 137 to 141, 156 to 160, or 163 to 165.
	/// </summary>
	public const int ElementIndex0 = 0;
	public const int ElementIndex1 = 1;
	public const int ElementIndex2 = 2;
	public const int ElementIndex78 = 78;
	public const int ElementIndex79 = 79;
	public const int ElementIndex80 = 80;
	public const int ElementIndex81 = 81;
	public const int ElementIndex82 = 82;
	public const int ElementIndex83 = 83;
	public const int ElementIndex3 = 3;
	public const int ElementIndex4 = 4;
	public const int ElementIndex5 = 5;
	/// <summary>
	/// Declared between 5 and 6 because Button04 takes 154 while its neighbours Button03 and
	/// Button05 take 5 and 6. In several places the declaration order follows the accessor order
	/// rather than numeric order.
	/// </summary>
	public const int ElementIndex154 = 154;
	public const int ElementIndex6 = 6;
	public const int ElementIndex7 = 7;
	public const int ElementIndex8 = 8;
	public const int ElementIndex9 = 9;
	public const int ElementIndex10 = 10;
	public const int ElementIndex11 = 11;
	public const int ElementIndex12 = 12;
	public const int ElementIndex13 = 13;
	public const int ElementIndex14 = 14;
	public const int ElementIndex15 = 15;
	public const int ElementIndex18 = 18;
	public const int ElementIndex19 = 19;
	public const int ElementIndex20 = 20;
	public const int ElementIndex21 = 21;
	public const int ElementIndex22 = 22;
	public const int ElementIndex23 = 23;
	public const int ElementIndex24 = 24;
	public const int ElementIndex25 = 25;
	public const int ElementIndex26 = 26;
	public const int ElementIndex27 = 27;
	/// <summary>
	/// Placed after 27 because Button25 and Button26 follow Button24, which uses 27, and take 161
	/// and 162 before the buttons resume at 44.
	/// </summary>
	public const int ElementIndex161 = 161;
	public const int ElementIndex162 = 162;
	public const int ElementIndex28 = 28;
	public const int ElementIndex29 = 29;
	public const int ElementIndex30 = 30;
	public const int ElementIndex31 = 31;
	public const int ElementIndex32 = 32;
	public const int ElementIndex33 = 33;
	public const int ElementIndex34 = 34;
	public const int ElementIndex35 = 35;
	public const int ElementIndex36 = 36;
	public const int ElementIndex37 = 37;
	public const int ElementIndex38 = 38;
	public const int ElementIndex39 = 39;
	public const int ElementIndex40 = 40;
	public const int ElementIndex41 = 41;
	public const int ElementIndex42 = 42;
	public const int ElementIndex43 = 43;
	public const int ElementIndex84 = 84;
	public const int ElementIndex85 = 85;
	public const int ElementIndex86 = 86;
	public const int ElementIndex87 = 87;
	public const int ElementIndex88 = 88;
	public const int ElementIndex89 = 89;
	public const int ElementIndex90 = 90;
	public const int ElementIndex91 = 91;
	public const int ElementIndex92 = 92;
	public const int ElementIndex93 = 93;
	public const int ElementIndex94 = 94;
	public const int ElementIndex95 = 95;
	public const int ElementIndex96 = 96;
	public const int ElementIndex97 = 97;
	public const int ElementIndex98 = 98;
	public const int ElementIndex99 = 99;
	public const int ElementIndex44 = 44;
	public const int ElementIndex45 = 45;
	public const int ElementIndex46 = 46;
	public const int ElementIndex49 = 49;
	public const int ElementIndex155 = 155;
	public const int ElementIndex166 = 166;
	public const int ElementIndex167 = 167;
	public const int ElementIndex50 = 50;
	public const int ElementIndex51 = 51;
	public const int ElementIndex52 = 52;
	public const int ElementIndex53 = 53;
	public const int ElementIndex54 = 54;
	public const int ElementIndex55 = 55;
	public const int ElementIndex56 = 56;
	public const int ElementIndex57 = 57;
	public const int ElementIndex58 = 58;
	public const int ElementIndex59 = 59;
	public const int ElementIndex60 = 60;
	public const int ElementIndex61 = 61;
	public const int ElementIndex62 = 62;
	public const int ElementIndex63 = 63;
	public const int ElementIndex64 = 64;
	public const int ElementIndex65 = 65;
	public const int ElementIndex66 = 66;
	public const int ElementIndex67 = 67;
	public const int ElementIndex68 = 68;
	public const int ElementIndex69 = 69;
	/// <summary>
	/// Listed after 69 because Button50 to Button54 follow Button49, which uses 69, and continue at
	/// 132 to 136.
	/// </summary>
	public const int ElementIndex132 = 132;
	public const int ElementIndex133 = 133;
	public const int ElementIndex134 = 134;
	public const int ElementIndex135 = 135;
	public const int ElementIndex136 = 136;
	public const int ElementIndex70 = 70;
	public const int ElementIndex71 = 71;
	public const int ElementIndex72 = 72;
	public const int ElementIndex73 = 73;
	public const int ElementIndex74 = 74;
	/// <summary>
	/// Listed after 74 because Axis06 to Axis08 continue from Axis05, which uses 74, at 142 to 144.
	/// </summary>
	public const int ElementIndex142 = 142;
	public const int ElementIndex143 = 143;
	public const int ElementIndex144 = 144;
	public const int ElementIndex75 = 75;
	public const int ElementIndex76 = 76;
	public const int ElementIndex77 = 77;
	/// <summary>
	/// These nine indices, 145 to 153, back Button55 to Button63, which sit after the first eight
	/// axes in the file.
	/// </summary>
	public const int ElementIndex145 = 145;
	public const int ElementIndex146 = 146;
	public const int ElementIndex147 = 147;
	public const int ElementIndex148 = 148;
	public const int ElementIndex149 = 149;
	public const int ElementIndex150 = 150;
	public const int ElementIndex151 = 151;
	public const int ElementIndex152 = 152;
	public const int ElementIndex153 = 153;
	public const int ElementIndex100 = 100;
	public const int ElementIndex101 = 101;
	public const int ElementIndex102 = 102;
	public const int ElementIndex103 = 103;
	public const int ElementIndex104 = 104;
	public const int ElementIndex105 = 105;
	public const int ElementIndex106 = 106;
	public const int ElementIndex107 = 107;
	public const int ElementIndex108 = 108;
	public const int ElementIndex109 = 109;
	public const int ElementIndex110 = 110;
	public const int ElementIndex111 = 111;
	public const int ElementIndex112 = 112;
	public const int ElementIndex113 = 113;
	public const int ElementIndex114 = 114;
	public const int ElementIndex115 = 115;
	public const int ElementIndex116 = 116;
	public const int ElementIndex117 = 117;
	public const int ElementIndex118 = 118;
	public const int ElementIndex119 = 119;
	public const int ElementIndex120 = 120;
	public const int ElementIndex121 = 121;
	public const int ElementIndex122 = 122;
	public const int ElementIndex123 = 123;
	public const int ElementIndex124 = 124;
	public const int ElementIndex125 = 125;
	public const int ElementIndex126 = 126;
	public const int ElementIndex127 = 127;
	public const int ElementIndex128 = 128;
	public const int ElementIndex129 = 129;
	public const int ElementIndex130 = 130;
	public const int ElementIndex131 = 131;
	/// <summary>
	/// The run 168 to 184 is consumed one index per accessor, in file order. Axis09 to Axis11 take
	/// 168 to 170, Stick01 takes 171, ThumbStick01 and ThumbStick02 take 172 and 173, and Hat01 to
	/// Hat04 take 174 to 177. Throttle01 and Throttle02 take 178 and 179, ThumbStick03 takes 180,
	/// and Hat05 to Hat08 take 181 to 184.
	/// </summary>
	public const int ElementIndex168 = 168;
	public const int ElementIndex169 = 169;
	public const int ElementIndex170 = 170;
	public const int ElementIndex171 = 171;
	public const int ElementIndex172 = 172;
	public const int ElementIndex173 = 173;
	public const int ElementIndex174 = 174;
	public const int ElementIndex175 = 175;
	public const int ElementIndex176 = 176;
	public const int ElementIndex177 = 177;
	public const int ElementIndex178 = 178;
	public const int ElementIndex179 = 179;
	public const int ElementIndex180 = 180;
	public const int ElementIndex181 = 181;
	public const int ElementIndex182 = 182;
	public const int ElementIndex183 = 183;
	public const int ElementIndex184 = 184;

	///////////////////////////////////////////////////////
	////////// Buttons as IControllerTemplateButton
	///////////////////////////////////////////////////////
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button01() { return GetElement<Rewired.IControllerTemplateButton>(3); }
	/// <summary>
	/// Button02 and Button03, like Button01, pass literals 4 and 5 instead of ElementIndex4 and
	/// ElementIndex5. Changing either constant's value would not change what these lines return.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button02() { return GetElement<Rewired.IControllerTemplateButton>(4); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button03() { return GetElement<Rewired.IControllerTemplateButton>(5); }
	/// <summary>
	/// Button04 takes 154, not 6. So Button05 still gets 6, and the offset between button number
	/// and index is broken here rather than shifted.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button04() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex154); }
	/// <summary>
	/// Button05 to Button08 pass literals 6 to 9. The index is the button number plus one, for
	/// example Button08 to 9.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button05() { return GetElement<Rewired.IControllerTemplateButton>(6); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button06() { return GetElement<Rewired.IControllerTemplateButton>(7); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button07() { return GetElement<Rewired.IControllerTemplateButton>(8); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button08() { return GetElement<Rewired.IControllerTemplateButton>(9); }
	/// <summary>
	/// From Button09 onward every button passes a named constant. Button09 to Button14 keep the
	/// plus-one offset, for example Button14 to 15.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button09() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex10); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button10() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex11); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button11() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex12); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button12() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex13); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button13() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex14); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button14() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex15); }
	/// <summary>
	/// Button15 jumps to 18, skipping 16 and 17, which have no constants. Button15 to Button24 then
	/// map to 18 to 27 with an offset of plus three, for example Button20 to 23.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button15() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex18); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button16() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex19); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button17() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex20); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button18() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex21); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button19() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex22); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button20() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex23); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button21() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex24); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button22() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex25); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button23() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex26); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button24() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex27); }
	/// <summary>
	/// Button25 and Button26 leave the low range for 161 and 162. Button27 then returns to 44.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button25() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex161); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button26() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex162); }
	/// <summary>
	/// Button27 to Button29 map to 44 to 46, an offset of plus seventeen, before Button30 jumps to
	/// 50.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button27() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex44); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button28() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex45); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button29() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex46); }
	/// <summary>
	/// Button30 to Button49 map to 50 to 69 with a steady offset of plus twenty. For example,
	/// Button40 returns element 60 and Button49 returns element 69.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button30() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex50); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button31() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex51); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button32() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex52); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button33() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex53); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button34() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex54); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button35() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex55); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button36() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex56); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button37() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex57); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button38() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex58); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button39() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex59); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button40() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex60); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button41() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex61); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button42() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex62); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button43() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex63); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button44() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex64); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button45() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex65); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button46() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex66); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button47() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex67); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button48() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex68); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button49() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex69); }
	/// <summary>
	/// Button50 to Button54 map to 132 to 136, an offset of plus eighty-two, for example Button52
	/// to 134.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button50() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex132); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button51() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex133); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button52() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex134); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button53() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex135); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button54() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex136); }

	///////////////////////////////////////////////////////
	////////// Axes as IControllerTemplateAxis
	///////////////////////////////////////////////////////
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis01() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex70); }
	/// <summary>
	/// The generic argument selects the interface, IControllerTemplateAxis here, that the element
	/// at the index is returned as. Axis01 to Axis05 map to 70 to 74, for example Axis03 to 72.
	/// </summary>
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis02() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex71); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis03() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex72); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis04() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex73); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis05() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex74); }
	/// <summary>
	/// Axis06 jumps from 74 to 142, and Axis06 to Axis08 take 142 to 144.
	/// </summary>
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis06() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex142); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis07() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex143); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis08() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex144); }

	/// <summary>
	/// Button numbering continues after the axes. Button55 to Button63 map to 145 to 153, an offset
	/// of plus ninety, so Button55 returns 145 and Button63 returns 153. This means the button
	/// accessors are not contiguous in the file.
	/// </summary>
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button55() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex145); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button56() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex146); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button57() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex147); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button58() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex148); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button59() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex149); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button60() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex150); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button61() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex151); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button62() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex152); }
	Rewired.IControllerTemplateButton IFlightStickTemplate.Button63() { return GetElement<Rewired.IControllerTemplateButton>(ElementIndex153); }

	/// <summary>
	/// Axis09 to Axis11 open the 168 to 184 block at 168, 169 and 170. They are not placed after
	/// Axis08's 144.
	/// </summary>
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis09() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex168); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis10() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex169); }
	Rewired.IControllerTemplateAxis IFlightStickTemplate.Axis11() { return GetElement<Rewired.IControllerTemplateAxis>(ElementIndex170); }

	///////////////////////////////////////////////////////
	////////// Sticks as IControllerTemplateStick
	///////////////////////////////////////////////////////
	Rewired.IControllerTemplateStick IFlightStickTemplate.Stick01() { return GetElement<Rewired.IControllerTemplateStick>(ElementIndex171); }

	///////////////////////////////////////////////////////
	////////// ThumbSticks as IControllerTemplateThumbStick
	///////////////////////////////////////////////////////
	Rewired.IControllerTemplateThumbStick IFlightStickTemplate.ThumbStick01() { return GetElement<Rewired.IControllerTemplateThumbStick>(ElementIndex172); }
	/// <summary>
	/// ThumbStick02 takes 173, directly after ThumbStick01's 172 and Stick01's 171. Each call
	/// returns the element as IControllerTemplateThumbStick.
	/// </summary>
	Rewired.IControllerTemplateThumbStick IFlightStickTemplate.ThumbStick02() { return GetElement<Rewired.IControllerTemplateThumbStick>(ElementIndex173); }

	///////////////////////////////////////////////////////
	////////// Hats as IControllerTemplateHat
	///////////////////////////////////////////////////////
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat01() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex174); }
	/// <summary>
	/// Hat02 to Hat04 continue from Hat01's 174, one index each, and end at 177, just before
	/// Throttle01's 178.
	/// </summary>
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat02() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex175); }
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat03() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex176); }
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat04() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex177); }

	///////////////////////////////////////////////////////
	////////// Throttles as IControllerTemplateThrottle
	///////////////////////////////////////////////////////
	Rewired.IControllerTemplateThrottle IFlightStickTemplate.Throttle01() { return GetElement<Rewired.IControllerTemplateThrottle>(ElementIndex178); }
	/// <summary>
	/// Throttle02 takes 179, the index after Throttle01's 178, and returns it as
	/// IControllerTemplateThrottle.
	/// </summary>
	Rewired.IControllerTemplateThrottle IFlightStickTemplate.Throttle02() { return GetElement<Rewired.IControllerTemplateThrottle>(ElementIndex179); }

	/// <summary>
	/// ThumbStick03 gets 180 because it is declared after the throttles, not next to ThumbStick02's
	/// 173. Within the 168 to 184 block, the index follows the order of accessors in the file, not
	/// the element kind.
	/// </summary>
	Rewired.IControllerTemplateThumbStick IFlightStickTemplate.ThumbStick03() { return GetElement<Rewired.IControllerTemplateThumbStick>(ElementIndex180); }

	/// <summary>
	/// Hat05 to Hat08 take 181 to 184. These are the highest indices any accessor here passes to
	/// GetElement.
	/// </summary>
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat05() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex181); }
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat06() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex182); }
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat07() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex183); }
	Rewired.IControllerTemplateHat IFlightStickTemplate.Hat08() { return GetElement<Rewired.IControllerTemplateHat>(ElementIndex184); }

	/// <summary>
	/// Passes source unchanged to the base constructor and does nothing else. Whatever the
	/// accessors later find through GetElement depends on how the base class handles this argument.
	/// </summary>
	public JoystickTemplate(object source) : base(source) {}

	///<summary>
	///The GUID used by Rewired to identify this controller template.
	///</summary>
	public static readonly System.Guid TemplateGuid = new System.Guid(StringDecoder.Decode("87cc28516c4b4504b8647840962596b0"));
}
