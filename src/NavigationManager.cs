/*
 * Loads the game's scenes by name through SceneManager, each call replacing the current scene.
 * Leaving a game runs as a coroutine: an optional curtain, then stopping the game, then the main
 * menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NavigationManager : MonoBehaviour 
{
    public void NavigateToPlayerSelection() 
    {
        SceneManager.LoadScene("PlayerSelectionScene");
	}

    public void NavigateToGame() 
    {
        SceneManager.LoadScene("GameScene");
	}

    public void NavigateToIntro() 
    {
        SceneManager.LoadScene("IntroScene");
    }

    public void NavigateToMenu() 
    {
        SceneManager.LoadScene("MainMenuScene");
	}

    public void NavigateToOptions() 
    {
        SceneManager.LoadScene("OptionsScene");
	}

    public void NavigateToProfile() 
    {
        SceneManager.LoadScene("ProfileScene");
	}

    public void NavigateToShop()
    {
        SceneManager.LoadScene("ShopScene");
	}

    public void NavigateToCredits()
    {
        SceneManager.LoadScene("CreditsScene");
	}

	/// <summary>
	/// The exit sequence runs as a coroutine on this component, so it halts if this object is
	/// destroyed or deactivated.
	/// </summary>
	public void ExitGameToMenu()
	{
		StartCoroutine(ClearGameAndNavigateToMenu());
	}

	IEnumerator ClearGameAndNavigateToMenu()
	{
		if(Game.GUI != null) 
			yield return Game.GUI.ShowCurtain();

		// The menu loads only after Unity resumes past this yield on StopGame's result.
		yield return Game.Controller.StopGame();
		NavigateToMenu();
	}
}
