/// <summary>
/// Hidden strings: every member hands its argument back unchanged. Nothing is decoded; where such a
/// value is a name the engine looks up, the engine treats it as an unknown name.
/// </summary>
public static class StringDecoder
{
	/// <summary>
	/// Every member of this class ends here and gets s itself back with no check, so null gives
	/// null and an empty string stays empty. A change to this one body changes the result of all
	/// the members below.
	/// </summary>
	public static string Decode(string s)
	{
		return s;
	}

	/// <summary>
	/// Each named wrapper from here on is a single call to Decode and adds nothing, so two wrappers
	/// given the same text return the same string.
	/// </summary>
	public static string AnimatorParameter(string s) => StringDecoder.Decode(s);

	public static string DecodeBlast(string s) => StringDecoder.Decode(s);

	public static string DecodeBlastIntro(string s) => StringDecoder.Decode(s);

	public static string DecodeChargeRelease(string s) => StringDecoder.Decode(s);

	public static string DecodeChargeStart(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// The result is the argument, so a caller that formats with it works on the text exactly as it
	/// passed it in.
	/// </summary>
	public static string DecodeFormat(string s) => StringDecoder.Decode(s);

	public static string DecodePoisonCloud(string s) => StringDecoder.Decode(s);

	public static string DecodeSpin(string s) => StringDecoder.Decode(s);

	public static string DecodeSpinBlade(string s) => StringDecoder.Decode(s);

	public static string DecodeSummonEffect(string s) => StringDecoder.Decode(s);

	public static string DecodeUrl(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// Any lookup by the returned name uses the caller's text unchanged.
	/// </summary>
	public static string GripRootName(string s) => StringDecoder.Decode(s);

	public static string HeadBlockerName(string s) => StringDecoder.Decode(s);

	public static string HitEffectPath(string s) => StringDecoder.Decode(s);

	public static string ImpactEffectName(string s) => StringDecoder.Decode(s);

	public static string ImpactSoundName(string s) => StringDecoder.Decode(s);

	public static string MomentLogText(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// From here to the end, the short-named members have the same body as the named ones above:
	/// one call to Decode that returns the argument.
	/// </summary>
	public static string gof(string s) => StringDecoder.Decode(s);

	public static string gog(string s) => StringDecoder.Decode(s);

	public static string goh(string s) => StringDecoder.Decode(s);

	public static string goi(string s) => StringDecoder.Decode(s);

	public static string gol(string s) => StringDecoder.Decode(s);

	public static string got(string s) => StringDecoder.Decode(s);

	public static string gsf(string s) => StringDecoder.Decode(s);

	public static string gsk(string s) => StringDecoder.Decode(s);

	public static string gsl(string s) => StringDecoder.Decode(s);

	public static string gsm(string s) => StringDecoder.Decode(s);

	public static string gss(string s) => StringDecoder.Decode(s);

	public static string gsv(string s) => StringDecoder.Decode(s);

	public static string gsz(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// Like its neighbours, gta hands back its argument through Decode. Editing this line alone
	/// would make it the only member whose result is not its argument.
	/// </summary>
	public static string gta(string s) => StringDecoder.Decode(s);

	public static string gtb(string s) => StringDecoder.Decode(s);

	public static string gtc(string s) => StringDecoder.Decode(s);

	public static string gtd(string s) => StringDecoder.Decode(s);

	public static string gte(string s) => StringDecoder.Decode(s);

	public static string gtf(string s) => StringDecoder.Decode(s);

	public static string gtg(string s) => StringDecoder.Decode(s);

	public static string gtu(string s) => StringDecoder.Decode(s);

	public static string gtv(string s) => StringDecoder.Decode(s);

	public static string gtz(string s) => StringDecoder.Decode(s);

	public static string guc(string s) => StringDecoder.Decode(s);

	public static string gud(string s) => StringDecoder.Decode(s);

	public static string gue(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// gww through gxf, like all the others, keep the argument intact, including its length and
	/// characters.
	/// </summary>
	public static string gww(string s) => StringDecoder.Decode(s);

	public static string gwx(string s) => StringDecoder.Decode(s);

	public static string gwy(string s) => StringDecoder.Decode(s);

	public static string gwz(string s) => StringDecoder.Decode(s);

	public static string gxa(string s) => StringDecoder.Decode(s);

	public static string gxb(string s) => StringDecoder.Decode(s);

	public static string gxc(string s) => StringDecoder.Decode(s);

	public static string gxd(string s) => StringDecoder.Decode(s);

	public static string gxe(string s) => StringDecoder.Decode(s);

	public static string gxf(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// Same body again: the string passed in is the string returned.
	/// </summary>
	public static string gzt(string s) => StringDecoder.Decode(s);

	public static string gzu(string s) => StringDecoder.Decode(s);

	public static string gzv(string s) => StringDecoder.Decode(s);

	public static string gzw(string s) => StringDecoder.Decode(s);

	public static string hav(string s) => StringDecoder.Decode(s);

	public static string haw(string s) => StringDecoder.Decode(s);

	public static string hax(string s) => StringDecoder.Decode(s);

	public static string hay(string s) => StringDecoder.Decode(s);

	public static string haz(string s) => StringDecoder.Decode(s);

	public static string hif(string s) => StringDecoder.Decode(s);

	/// <summary>
	/// hig is the last member. Adding another means one more wrapper that calls Decode, which keeps
	/// every result equal to its argument.
	/// </summary>
	public static string hig(string s) => StringDecoder.Decode(s);
}
