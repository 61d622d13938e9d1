/// <summary>
/// Hidden strings of the pool library; each member hands its argument back unchanged.
/// </summary>
public static class Strings
{
	/// <summary>
	/// Every member of this class has the same body: it passes its argument to StringDecoder.Decode
	/// and returns that result, so the members differ only by name and a caller's choice among them
	/// does not change the value returned.
	/// </summary>
	public static string hxj(string s) => StringDecoder.Decode(s);

	public static string hxk(string s) => StringDecoder.Decode(s);

	public static string hxl(string s) => StringDecoder.Decode(s);

	public static string hxm(string s) => StringDecoder.Decode(s);

	public static string hxn(string s) => StringDecoder.Decode(s);

	public static string hxo(string s) => StringDecoder.Decode(s);

	public static string hxp(string s) => StringDecoder.Decode(s);

	public static string hxq(string s) => StringDecoder.Decode(s);

	public static string hxr(string s) => StringDecoder.Decode(s);

	public static string hxs(string s) => StringDecoder.Decode(s);

	public static string hxt(string s) => StringDecoder.Decode(s);

	public static string hxu(string s) => StringDecoder.Decode(s);

	public static string hxv(string s) => StringDecoder.Decode(s);

	public static string hxw(string s) => StringDecoder.Decode(s);

	public static string hxx(string s) => StringDecoder.Decode(s);

	public static string hxy(string s) => StringDecoder.Decode(s);

	public static string hxz(string s) => StringDecoder.Decode(s);

	public static string hya(string s) => StringDecoder.Decode(s);

	public static string hyc(string s) => StringDecoder.Decode(s);

	public static string hyd(string s) => StringDecoder.Decode(s);

	public static string hye(string s) => StringDecoder.Decode(s);

	public static string hyg(string s) => StringDecoder.Decode(s);

	public static string hyj(string s) => StringDecoder.Decode(s);

	public static string hym(string s) => StringDecoder.Decode(s);

	public static string hyq(string s) => StringDecoder.Decode(s);

	public static string hys(string s) => StringDecoder.Decode(s);
}
