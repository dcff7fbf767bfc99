/*
 * Checks the first screen after start: the main menu scene, its music, the flower animation, and
 * where Play, the menu buttons and the back key lead. Most tests call StartGame, tap a button,
 * wait a second for the scene to load, and then assert.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheMainMenuWithTheGameReadyAndItsMusic()
	{
		StartGame();

		Assert.True(Loaded("MainMenuScene"));
		Assert.True(Game.Initialized);
		Assert.Equal("Menu Theme", Game.Audio.currentMusic);
		Assert.True(Game.Audio.GetComponentsInChildren<AdvancedAudioSource>().First(s => s.name == "Music").isPlaying);
		Assert.Null(Find<Curtain>());

		Program.Wait(5f);
		// After 5 seconds the flower's Animator must be on the bloom clip.
		Assert.Equal("Flower Bloom", Find<Flower>().GetComponent<Animator>().CurrentClip.name);
	}

	[Fact]
	public void PlayOnAFirstRunGoesToTheIntroWithTheFirstCharacter()
	{
		StartGame();
		// Choosing character 2 before the first Play checks that the intro route sets the
		// selection back to 0.
		Game.Settings.SelectedCharacter = 2;

		Tap("Play");
		Program.Wait(1f);

		Assert.True(Loaded("IntroScene"));
		Assert.Equal(0, Game.Settings.SelectedCharacter);
	}

	[Fact]
	public void PlayOnceTheTutorialIsPlayedGoesToTheCharacterSelection()
	{
		StartGame();
		Game.Profile.SetTutorialPlayed();

		Tap("Play");
		Program.Wait(1f);

		Assert.True(Loaded("PlayerSelectionScene"));
	}

	[Theory]
	[InlineData("Options", "OptionsScene")]
	[InlineData("Profile", "ProfileScene")]
	[InlineData("Shop", "ShopScene")]
	public void MenuButtonsLoadTheirScenes(string button, string scene)
	{
		StartGame();

		Tap(button);
		Program.Wait(1f);

		Assert.True(Loaded(scene));
	}

	[Fact]
	public void TheBackKeyInTheMainMenuQuits()
	{
		StartGame();
		// The one-second wait comes before the back key is sent.
		Program.Wait(1f);

		Program.Execute("back");

		Assert.True(Engine.QuitRequested);
	}
}
