/*
 * Intro screen that starts the intro animation 2 seconds after Start, then moves to the game on
 * skip or when the intro ends.
 */
using UnityEngine;
using DG.Tweening;

public class IntroMenu : CurtainMenu
{
	[SerializeField]
	protected Intro intro;

	protected override void Start()
	{
		base.Start();

		InvokeDelayed(2f, intro.StartAnimation, false);
	}

	public void OnSkip()
	{
		if (animating) return;

		Game.Audio.PlayButtonClick();
		StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToGame));
	}

	public void IntroEndedHandler()
	{
		StartCoroutine(HideAndInvoke(Game.Navigation.NavigateToGame));
	}
}
