/*
 * Runs the intro sequence: StartAnimation fires the Animator's Start trigger, then blooming slows
 * time to 0.5, collecting to 0.75, and the end restores 1 and notifies the intro menu.
 */
using UnityEngine;


[RequireComponent(typeof(Animator))]
public class Intro: MonoBehaviour
{
	[SerializeField]
	protected Flower flower;

	[SerializeField]
	protected IntroMenu introMenu;

	private const string START_TRIGGER = "Start";

	public void StartAnimation()
	{
		GetComponent<Animator>().SetTrigger(START_TRIGGER);
	}

	public void BloomFlower()
	{
		Time.timeScale = 0.5f;
		flower.Bloom(false);
	}

	public void CollectFlower()
	{
		Time.timeScale = 0.75f;
		flower.AnimateCollect(false, false);
	}

	public void IntroEnded()
	{
		Time.timeScale = 1;
		introMenu.IntroEndedHandler();
	}
}
