/*
 * Publishes itself as Game.GUI while alive, asks the controller to prepare the game on Start, and
 * wraps the scene curtain.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
	public Curtain curtain;

	private void Awake()
	{
		Game.GUI = this;
	}

	private void Start()
	{
		Game.Controller.PrepareGame();
	}

	private void OnDestroy()
	{
		// Clears the global only if it still points here, so a newer instance isn't unset.
		if (Game.GUI == this)
		{
			Game.GUI = null;
		}
	}

	public IEnumerator ShowCurtain()
	{
		yield return StartCoroutine(curtain.Show());
	}

	public void HideCurtain()
	{
		curtain.Hide();
	}
}
