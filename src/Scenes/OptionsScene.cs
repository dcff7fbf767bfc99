/*
 * Builds the options screen: the options menu on a canvas, with sound, music and login toggles,
 * restore-purchases, reset-tutorial, credits and main-menu buttons, and a flowers label.
 */
using UnityEngine;
using static SceneBuilder;

public static class OptionsScene
{
	public static void Build()
	{
		Canvas canvas = Canvas();
		OptionsMenu menu = Create<OptionsMenu>("OptionsMenu", canvas.transform, true);
		Transform t = menu.transform;

		// Login, restore and reset each get their own panel, and the panels are handed to the menu
		// too, so hiding a panel hides what sits in it.
		RectTransform login = Panel("LoginContainer", t);
		RectTransform restorePurchases = Panel("RestorePurchasesContainer", t);
		RectTransform resetTutorial = Panel("ResetTutorialContainer", t);
		Button("RestorePurchases", restorePurchases, menu.OnRestorePurchases);
		Button("ResetTutorial", resetTutorial, menu.OnResetTutorial);
		Button("Credits", t, menu.OnCredits);
		Button("MainMenu", t, menu.OnMainMenu);

		menu.Set("flowersText", Label("Flowers", t))
			.Set("soundButton", Toggle("Sound", t, menu.OnToggleSound))
			.Set("musicButton", Toggle("Music", t, menu.OnToggleMusic))
			.Set("loginButton", Toggle("Login", login, menu.OnLogin))
			.Set("logInText", Label("LogIn", login, "LOG IN"))
			.Set("logOutText", Label("LogOut", login, "LOG OUT"))
			.Set("loginContainer", login)
			.Set("restorePurchasesContainer", restorePurchases)
			.Set("resetTutorialContainer", resetTutorial)
			.Set("curtain", Curtain(canvas.transform));
	}
}
