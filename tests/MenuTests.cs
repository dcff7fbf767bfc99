/*
 * Tests that walk the menu scenes by tapping buttons by name. They cover options that persist
 * across a Restart on the same PlayerPrefs file, login, tutorial reset, credit links, the back
 * key, buying and choosing a character, the intro and the params screen. Open starts the program
 * and enters one screen from the main menu.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// The extra second after StartGame lets the main menu take taps. The second after the tap lets
	/// the target scene load.
	/// </summary>
	private static void Open(string button)
	{
		StartGame();
		Program.Wait(1f);
		Tap(button);
		Program.Wait(1f);
	}

	private static ToggleImageButton Toggle(string name)
	{
		// Returns null when no toggle on screen has that name.
		return System.Array.Find(Object.FindObjectsOfType<ToggleImageButton>(), t => t.name == name);
	}

	[Fact]
	public void SoundAndMusicOffMuteTheMixerAndStayOffAfterARestart()
	{
		Open("Options");

		Tap("Sound");
		Tap("Music");
		// The mixer is read from AudioController's non-public field named mixer. -80 dB is the
		// AudioMixer floor, so sound and music off must mute the master volume.
		var mixer = (AudioMixer)typeof(AudioController).GetField("mixer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.Audio);
		Assert.True(mixer.GetFloat("Master Volume", out float volume));
		Assert.Equal(-80f, volume);
		Assert.False(Toggle("Sound").On);

		// Restart saves PlayerPrefs and builds a fresh engine on the same file, so what follows
		// proves the settings were stored rather than kept in memory.
		Restart();
		Tap("Options");
		Program.Wait(1f);

		Assert.False(Game.Settings.SoundEnabled);
		Assert.False(Game.Settings.MusicEnabled);
		Assert.False(Toggle("Sound").On);
		Assert.False(Toggle("Music").On);
		Assert.Equal(string.Empty, Game.Audio.currentMusic);
	}

	[Fact]
	public void LoginThenLogoutChangesTheButtonAndTheSignIn()
	{
		Open("Options");
		// The button is tapped as Login but its label is the text object LogIn, which becomes
		// LogOut. The toggle's On is the reverse of being logged in.
		Assert.Equal("LOG IN", Text("LogIn"));

		Tap("Login");
		Assert.True(Game.Social.LoggedIn);
		Assert.False(Toggle("Login").On);
		Assert.Equal("LOG OUT", Text("LogOut"));

		Tap("Login");
		Assert.False(Game.Social.LoggedIn);
		Assert.True(Toggle("Login").On);
	}

	[Fact]
	public void ResetTutorialMakesTheNextPlayShowTheTutorial()
	{
		StartGame();
		Game.Profile.SetTutorialPlayed();
		Tap("Options");
		Program.Wait(1f);

		// ResetTutorial undoes the flag set above, so Play leads to IntroScene. Playing that round
		// sets the flag again, and the next Play goes to PlayerSelectionScene.
		Tap("ResetTutorial");
		Tap("MainMenu");
		Program.Wait(2f);
		Tap("Play");
		Program.Wait(1f);
		Assert.True(Loaded("IntroScene"));

		Tap("Skip");
		Program.Wait(2f);
		Climb(2);
		Fall();
		Program.Wait(2f);
		Tap("MainMenu");
		Program.Wait(2f);
		Tap("Play");
		Program.Wait(1f);
		Assert.True(Loaded("PlayerSelectionScene"));
	}

	[Fact]
	public void CreditsLinksPrintTheirAddresses()
	{
		Open("Options");
		Tap("Credits");
		Program.Wait(1f);

		Tap("Facebook");
		// The link is not logged at the tap itself but within the following half second.
		Assert.False(Logged("OpenURL: https://www.facebook.com/CyleVel"));
		Program.Wait(0.5f);
		Tap("Twitter");
		Program.Wait(0.5f);

		Assert.True(Logged("OpenURL: https://www.facebook.com/CyleVel"));
		Assert.True(Logged("OpenURL: https://twitter.com/CyleVel"));
		Tap("Options");
		Program.Wait(1f);
		Assert.True(Loaded("OptionsScene"));
	}

	[Fact]
	public void TheBackKeyGoesFromTheCreditsToTheOptionsAndOnToTheMainMenu()
	{
		Open("Options");
		Tap("Credits");
		Program.Wait(1f);

		Program.Execute("back");
		Program.Wait(1f);
		Assert.True(Loaded("OptionsScene"));
		Program.Execute("back");
		Program.Wait(1f);
		Assert.True(Loaded("MainMenuScene"));
		// Two back presses go credits, options, main menu, and none of them goes on to ask the
		// program to quit.
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void TheSelectionBrowsesBuysAndPlaysWithTheChosenCharacter()
	{
		StartGame();
		Game.Profile.SetTutorialPlayed();
		// 120 flowers cover KRUK's price of 100, leaving 20, but not TUR's 150, so buying TUR
		// opens the pop-up instead.
		Game.Profile.AddFlowers(120);
		Tap("Play");
		Program.Wait(1f);
		Assert.Equal("SARNA", Text("CharacterName"));

		// Next and a left swipe both move forward, SARNA to KRUK to TUR; a right swipe moves back
		// one.
		Tap("Next");
		Program.Wait(0.5f);
		Assert.Equal("KRUK", Text("CharacterName"));
		Program.Swipe("left");
		Program.Wait(0.5f);
		Assert.Equal("TUR", Text("CharacterName"));
		Assert.Same(Game.Profile.GetCharacter(2).colors.backgroundMaterial, Find<BackgroundSwitcher>().GetComponent<MeshRenderer>().sharedMaterial);

		Tap("Buy");
		Assert.NotNull(Find<BuyFlowersPopUp>());
		Assert.False(Game.Profile.GetCharacter(2).Available);
		Tap("Close");

		Program.Swipe("right");
		Program.Wait(0.5f);
		Assert.Equal("KRUK", Text("CharacterName"));
		Tap("Buy");
		Assert.True(Game.Profile.GetCharacter(1).Available);
		Assert.Equal(20, Game.Profile.Flowers);

		Tap("Play");
		Program.Wait(1.5f);
		Assert.True(Loaded("GameScene"));
		Assert.Equal(1, Game.Settings.SelectedCharacter);
		Assert.StartsWith("Kruk", Game.Player.name);
	}

	[Fact]
	public void TheIntroEndsByItselfAndSkipGetsThereAtOnce()
	{
		Open("Play");
		Assert.True(Loaded("IntroScene"));
		// Without taps, the intro reaches GameScene within 12 s and leaves time running at normal
		// speed.
		Program.Wait(12f);
		Assert.True(Loaded("GameScene"));
		Assert.Equal(1f, Time.timeScale);

		// The reset engine keeps this test's PlayerPrefs file, and the tutorial was never played,
		// so Play leads to the intro again.
		Engine.Reset();
		Open("Play");
		Tap("Skip");
		Program.Wait(0.5f);
		Assert.True(Loaded("GameScene"));
	}

	[Fact]
	public void AChangedParamReachesTheNextPlayer()
	{
		StartGame();
		Game.Profile.SetTutorialPlayed();
		Tap("Play");
		Program.Wait(1f);
		Tap("Params");
		Program.Wait(0.5f);
		// The jump starts at 9.5. One plus step must give 10, and one minus step on mass must give
		// 0.9, in the player of the next round.
		Assert.Equal("9.5", Find<ParamsManipulator>().playerJumpY.valueText.text);

		Tap("PlayerJumpY +");
		Tap("PlayerMass -");
		Tap("Apply");
		Program.Wait(1f);

		Assert.True(Loaded("GameScene"));
		Assert.Equal(10f, Game.Player.Movement.jumpVelocity.y);
		Assert.Equal(0.9f, Game.Player.Rigidbody2D.mass, 3);
	}
}
