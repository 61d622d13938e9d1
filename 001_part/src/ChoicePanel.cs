using UnityEngine;

/// <summary>
/// The preview panel of one selection board: it shows the fighter under the cursor
/// (with the skin that is still free), a lock mark when that fighter is locked, or nothing.
/// </summary>
public class ChoicePanel : MonoBehaviour
{
	public SpriteRenderer portrait;

	public GameObject lockMark;

	// isLeftBoard is PlayerSelectPanel.IsLeftSide.
	public void Init(bool isLeftBoard)
	{
		Vector3 position = base.transform.position;
		position.x = Mathf.Abs(position.x) * (isLeftBoard ? -1f : 1f);
		base.transform.position = position;
		this.ShowEmpty();
	}

	// Nothing under the cursor.
	public void ShowEmpty()
	{
		this.Show(-1, 0, false);
	}

	// The fighter under the cursor is locked.
	public void ShowLocked()
	{
		this.Show(-1, 0, true);
	}

	// Shows fighter `slot` with skin `skin` (0 or 1).
	public void ShowFighter(int slot, int skin)
	{
		this.Show(slot, skin, false);
	}

	// Fades the panel out (the board is leaving).
	public void FadeOut()
	{
		foreach (SpriteRenderer sr in base.GetComponentsInChildren<SpriteRenderer>())
		{
			TweenHelper.Fade(EffectCategory.ChannelKind.General, sr, 0f, 0.4f);
		}
	}

	public void Disappear()
	{
		Object.Destroy(base.gameObject);
	}

	private void Show(int slot, int skin, bool isLocked)
	{
		if (this.portrait != null)
		{
			this.portrait.gameObject.SetActive(slot >= 0);
			this.portrait.color = (skin == 0) ? Color.white : Color.gray;
		}
		if (this.lockMark != null)
		{
			this.lockMark.SetActive(isLocked);
		}
	}
}
