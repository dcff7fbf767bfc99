/*
 * Builds the credits screen on a canvas: the credits menu with its authors label, two social-link
 * buttons, an options button and the curtain it is given.
 */
using UnityEngine;
using static SceneBuilder;

public static class CreditsScene
{
	public static void Build()
	{
		Canvas canvas = Canvas();
		CreditsMenu menu = Create<CreditsMenu>("CreditsMenu", canvas.transform, true);
		Label("Authors", menu.transform, "FERN FLOWER BY CYLEVEL");
		Button("Facebook", menu.transform, menu.OnFacebook);
		Button("Twitter", menu.transform, menu.OnTwitter);
		Button("Options", menu.transform, menu.OnOptions);
		menu.Set("curtain", Curtain(canvas.transform));
	}
}
