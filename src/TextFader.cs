/*
 * Fades the Text on the same object over 0.5 seconds, with tweens set to ignore time scale. Every
 * call completes and kills any running fade first. Hide deactivates the object when its fade ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Text))]
public class TextFader : MonoBehaviour
{
	private Text text;
	private Tweener fadeTween;

	private void Awake()
	{
		text = GetComponent<Text>();
	}

	public void Reset()
	{
		if (fadeTween != null)
		{
			fadeTween.Kill(true);
			fadeTween = null;
		}

		// Fetched again because Unity also calls Reset in the editor, when Awake may not have run.
		text = GetComponent<Text>();
		text.color = text.color.SetA(1f);
	}

	public void Show()
	{
		if (fadeTween != null)
		{
			fadeTween.Kill(true);
			fadeTween = null;
		}

		gameObject.SetActive(true);
		fadeTween = text.DOFade(1f, 0.5f).SetUpdate(UpdateType.Normal, true);
	}

	public void Hide()
	{
		if (fadeTween != null)
		{
			fadeTween.Kill(true);
			fadeTween = null;
		}

		fadeTween = text.DOFade(0f, 0.5f).OnComplete(HideCompleteHandler).SetUpdate(UpdateType.Normal, true);
	}

	private void HideCompleteHandler()
	{
		fadeTween = null;
		gameObject.SetActive(false);
	}
}
