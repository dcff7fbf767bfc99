using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button whose ripple spreads when it is clicked
/// </summary>
[RequireComponent(typeof(Button))]
public class RippleButton : MonoBehaviour
{
	[SerializeField]
	private Image ripple;

	[SerializeField]
	private float rippleDuration = 0.35f;

	protected virtual void Awake()
	{
		GetComponent<Button>().onClick.AddListener(Ripple);
	}

	private void Ripple()
	{
		ripple.color = ripple.color.SetA(1f);
		ripple.DOFade(0f, rippleDuration).SetUpdate(UpdateType.Normal, true);
	}
}
