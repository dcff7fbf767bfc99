using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen's cover between scenes: Show fades it in, Hide fades it out
/// </summary>
[RequireComponent(typeof(Image))]
public class Curtain : MonoBehaviour
{
	[SerializeField]
	private float fadeDuration = 0.3f;

	private Image image;
	private Tweener fadeTween;

	private void Awake()
	{
		image = GetComponent<Image>();
	}

	/// <summary>
	/// Fades in; ends when the screen is covered
	/// </summary>
	public IEnumerator Show()
	{
		KillTween();
		gameObject.SetActive(true);
		fadeTween = image.DOFade(1f, fadeDuration).SetUpdate(UpdateType.Normal, true);

		while (fadeTween != null && fadeTween.IsActive())
		{
			yield return null;
		}
	}

	public void Hide()
	{
		KillTween();
		fadeTween = image.DOFade(0f, fadeDuration).SetUpdate(UpdateType.Normal, true).OnComplete(HideCompleteHandler);
	}

	private void HideCompleteHandler()
	{
		fadeTween = null;
		gameObject.SetActive(false);
	}

	private void KillTween()
	{
		if (fadeTween != null)
		{
			fadeTween.Kill();
			fadeTween = null;
		}
	}
}
