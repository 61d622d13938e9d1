/*
 * Shows a full-screen fade that blocks controller input, and on Return, keypad Enter or Space
 * hides it and restarts the game session.
 */
using UnityEngine;

public class FadeScreen : MonoBehaviour
{
	private CanvasGroup canvasGroup;

	private float targetAlpha;

	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	private void Start()
	{
		Hide();
	}

	private void Update()
	{
		// At a rate of 3 per second, a fade from 0 to 1 takes about a third of a second.
		canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, Time.deltaTime * 3f);
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space))
		{
			Hide();
			GameSession.Instance().ShutDownThenRestart();
		}
	}

	public void Show()
	{
		InputManager.SetControllersEnabled(false);
		gameObject.SetActive(true);
		targetAlpha = 1f;
		canvasGroup.alpha = 0f;
	}

	public void Hide()
	{
		InputManager.SetControllersEnabled(true);
		gameObject.SetActive(false);
	}
}
