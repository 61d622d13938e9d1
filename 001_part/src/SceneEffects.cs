using UnityEngine;

/// <summary>
/// The arena's view/lighting scheme; the day/night cycle fires named transitions ("Start
/// Charging", "Stop Charging") on it.
/// </summary>
public class SchemeViewCycler : MonoBehaviour
{
	/// <summary>
	/// One view/lighting scheme: the transition it plays and for how long.
	/// </summary>
	public class Scheme
	{
		public string Transition;

		public float Duration;

		/// <summary>
		/// Plays a named transition for the given time (seconds).
		/// </summary>
		public void Play(string transition, float duration)
		{
			this.Transition = transition;
			this.Duration = duration;
		}
	}

	private static SchemeViewCycler current;

	public Scheme active = new Scheme();

	public static SchemeViewCycler Current()
	{
		return SchemeViewCycler.current;
	}

	public static SchemeViewCycler Create()
	{
		return new GameObject("SchemeViewCycler").AddComponent<SchemeViewCycler>();
	}

	private void Awake()
	{
		SchemeViewCycler.current = this;
	}

	private void OnDestroy()
	{
		if (SchemeViewCycler.current == this)
		{
			SchemeViewCycler.current = null;
		}
	}

	public Scheme GetActiveScheme()
	{
		return this.active;
	}
}

/// <summary>
/// A bar filled from 0 to 1 (the night darkness of the arena): the fill is shown as the alpha of
/// its sprite, when it has one.
/// </summary>
public class ScalableBar : MonoBehaviour
{
	private float fill;

	public float Fill
	{
		get
		{
			return this.fill;
		}
		set
		{
			this.fill = Mathf.Clamp01(value);
			SpriteRenderer sprite = base.GetComponent<SpriteRenderer>();
			if (sprite)
			{
				Color color = sprite.color;
				color.a = this.fill;
				sprite.color = color;
			}
		}
	}
}

/// <summary>
/// A beam from source to target shown for a while (Show), shaking the camera as long
/// (the falling attack strikes): the object spans the two points along its x axis and hides
/// itself when the time is up.
/// </summary>
public class BeamEffect : MonoBehaviour
{
	public Transform source;

	public Transform target;

	private float remaining;

	public void Show(float duration)
	{
		this.remaining = duration;
		EffectCategory.StartEarthquake(duration);
		base.gameObject.SetActive(true);
		this.Follow();
	}

	private void Update()
	{
		if (this.remaining <= 0f)
		{
			return;
		}
		this.remaining -= Time.deltaTime;
		this.Follow();
		if (this.remaining <= 0f)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void Follow()
	{
		if (!this.source || !this.target)
		{
			return;
		}
		Vector3 from = this.source.position;
		Vector3 to = this.target.position;
		Vector3 span = to - from;
		base.transform.position = (from + to) * 0.5f;
		base.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(span.y, span.x) * Mathf.Rad2Deg);
		base.transform.localScale = new Vector3(span.magnitude, 1f, 1f);
	}
}
