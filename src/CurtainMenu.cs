/*
 * Base for menus that close by showing a curtain over themselves and then running a navigation
 * action.
 */
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine;


public class CurtainMenu : Menu
{
	[SerializeField]
	protected Curtain curtain;

	protected virtual void Awake()
	{
		curtain.gameObject.SetActive(true);
	}

	protected virtual void Start()
	{
		animating = false;
		curtain.Hide();
	}

	/// <summary>
	/// Holds animating true while the curtain shows; OnHiding fires before that, and OnHidden fires
	/// after it but before the action.
	/// </summary>
	protected IEnumerator HideAndInvoke(Menu.Action action)
	{
		animating = true;

		OnHiding();
		yield return curtain.Show();
		animating = false;

		OnHidden();
		action();
	}

	protected virtual void OnHidden()
	{
	}

	protected virtual void OnHiding()
	{
	}
}
