using UnityEngine;

/// <summary>
/// The face and light shown on a fighter's visuals: an emotion and a light mode, each for a time
/// in seconds (negative = until changed).
/// </summary>
public class BuffController : MonoBehaviour
{
	public enum EmotionType
	{
		Normal,
		Angry
	}

	public enum LightMode
	{
		Normal,
		Bland
	}

	private EmotionType emotion;

	private float emotionRemaining = -1f;

	private LightMode light;

	private float lightRemaining = -1f;

	public void SetEmotion(EmotionType value, float duration)
	{
		this.emotion = value;
		this.emotionRemaining = duration;
	}

	public void SetLight(LightMode value, float duration)
	{
		this.light = value;
		this.lightRemaining = duration;
	}

	private void Update()
	{
		float dt = EffectCategory.GetDeltaTime();
		if (this.emotionRemaining > 0f)
		{
			this.emotionRemaining -= dt;
			if (this.emotionRemaining <= 0f)
			{
				this.SetEmotion(EmotionType.Normal, -1f);
			}
		}
		if (this.lightRemaining > 0f)
		{
			this.lightRemaining -= dt;
			if (this.lightRemaining <= 0f)
			{
				this.SetLight(LightMode.Normal, -1f);
			}
		}
	}
}
