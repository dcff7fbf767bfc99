using UnityEngine;
using static SceneBuilder;

/// <summary>
/// The tutorial's intro: its Animator's "Start" clip blooms the flower, picks it up and ends the intro
/// </summary>
public static class IntroScene
{
	public static void Build()
	{
		Camera();
		Flower flower = Flower(Create("Flower"));

		Canvas canvas = Canvas();
		IntroMenu menu = Create<IntroMenu>("IntroMenu", canvas.transform, true);
		Button("Skip", menu.transform, menu.OnSkip);

		Intro intro = Create<Intro>("Intro");
		Animator(intro.gameObject, ("Start", Clip("Intro", 5f, (1f, "BloomFlower"), (3f, "CollectFlower"), (5f, "IntroEnded"))));
		intro.Set("flower", flower).Set("introMenu", menu);

		menu.Set("intro", intro).Set("curtain", Curtain(canvas.transform));
	}
}
