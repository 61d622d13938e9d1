using UnityEngine;

/// <summary>
/// Plays sounds by name. The sounds are blank placeholders: an AudioSource on a new GameObject
/// with a silent clip, which goes away when it has finished.
/// </summary>
public static class AudioController
{
	/// <summary>
	/// Length of the blank clip, in seconds.
	/// </summary>
	public const float PlaceholderLength = 0.5f;

	private const int SampleRate = 44100;

	/// <summary>
	/// Plays the named sound and returns its handle. The two trailing values of PlayOnVoice are
	/// accepted as given (callers pass 0) and have no effect on a placeholder.
	/// </summary>
	public static BaseComponentJn Play(string name, float volume = 1f)
	{
		GameObject gameObject = new GameObject(name);
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = AudioClip.Create(name, (int)(PlaceholderLength * SampleRate), 1, SampleRate, false);
		source.volume = volume;
		source.Play();
		BaseComponentJn sound = gameObject.AddComponent<BaseComponentJn>();
		sound.source = source;
		return sound;
	}

	public static void PlayOnVoice(string name, float volume, float a, float b) => AudioController.Play(name, volume);

	public static void UI_Select() => AudioController.Play("UI_Select");

	public static void UI_Confirm() => AudioController.Play("UI_Confirm");

	public static void UI_Cancel() => AudioController.Play("UI_Cancel");
}
