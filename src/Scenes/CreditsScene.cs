using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static class CreditsScene
{
	public static void Build()
	{
		Canvas canvas = Canvas();
		CreditsMenu menu = Create<CreditsMenu>("CreditsMenu", canvas.transform, true);
		ScrollRect scroller = Create<ScrollRect>("Credits", menu.transform, true);
		scroller.content = Panel("Content", scroller.transform);
		Label("Authors", scroller.content, "FERN FLOWER BY CYLEVEL");
		Button("Facebook", menu.transform, menu.OnFacebook);
		Button("Twitter", menu.transform, menu.OnTwitter);
		Button("Options", menu.transform, menu.OnOptions);
		menu.Set("scroller", scroller).Set("curtain", Curtain(canvas.transform));
	}
}
