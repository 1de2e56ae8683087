/*
 * Checks the Town intro and the outro scene flow, built with TownScene.Build and helpers that set
 * up the intro prefabs or the outro manager. Intro scenes advance on the animation events that the
 * tests send with SendMessage, and holding Fire1 skips, so each test drives time with Host.Run and
 * checks the HUD, music and active scene after each step. AssertInTown gives the end state both
 * ways of leaving the intro must reach.
 */
using System;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TownScene;

public class IntroOutroTests : GameTest
{
	/// <summary>
	/// Set by Intro and by the scene registration, so assertions can reach the built Town's menu
	/// and sounds.
	/// </summary>
	Town town;

	/// <summary>The Town scene's first visit, with the intro scene prefabs it loads from Resources/IntroScenes; its
	/// first frame has started the intro.</summary>
	IntroScenesManager Intro(params int[] scenes)
	{
		// Build comes from TownScene through the using static line.
		town = Build();
		IntroScenesManager intro = town.intro;
		intro.scenesToLoad.AddRange(scenes);
		foreach (int i in scenes)
		{
			// Each listed scene gets a prefab at IntroScenes/scene_i whose text is "intro_skip";
			// the step afterwards runs the first frame, which starts the intro.
			GameObject prefab = Host.CreatePrefab("scene_" + i);
			prefab.AddComponent<IntroScene>().TabText = new[] { "intro_skip" };
			Host.AddResource("IntroScenes/scene_" + i, prefab);
		}
		Host.Step();
		return intro;
	}

	/// <summary>
	/// The state after the intro ends by either path: no scenes left, the flag off, HUD and town
	/// shown, skip and tap hidden, the menu theme playing instead of the intro music.
	/// </summary>
	void AssertInTown(IntroScenesManager intro)
	{
		Assert.Empty(intro.scenes);
		Assert.False(intro.isIntroOpen);
		Assert.True(town.menu.menuHudTop.activeSelf && town.menu.menuHudBottom.activeSelf && town.menu.containerTown.activeSelf);
		Assert.False(town.menu.holdToSkip.activeSelf || town.menu.tapToPlay.activeSelf);
		Assert.True(town.snd.themeMenu.isPlaying);
		Assert.False(town.snd.themeIntroMusic.isPlaying);
	}

	[Fact]
	public void IntroPlaysItsScenesAndTheCameraAnimationEndsInTown()
	{
		PlayerPrefs.SetString("Language", "Polish [PL]");
		IntroScenesManager intro = Intro(1, 2);
		GameObject first = intro.scenes[0].gameObject, second = intro.scenes[1].gameObject;
		Assert.True(town.snd.themeIntroMusic.isPlaying);
		Assert.False(town.menu.menuHudTop.activeSelf || town.menu.menuHudBottom.activeSelf);
		Assert.True(town.menu.holdToSkip.activeSelf);
		Assert.True(first.activeSelf && !second.activeSelf);

		// OnSceneStartEvent fades in, so alpha reaches 0 within 0.3 s, and LunchText 0 shows the
		// skip text in the chosen language.
		first.SendMessage("OnSceneStartEvent");
		first.SendMessage("LunchText", 0);
		Host.Run(0.3f);
		Assert.Equal(0f, intro.faderTweenAlpha.value);
		Assert.Equal("Hold to skip", intro.TxtIntro.text);

		// Fading to black brings alpha to 1 and swaps the first scene for the second.
		first.SendMessage("StartFadeToBlackEvent");
		Host.Run(0.3f);
		Assert.Equal(1f, intro.faderTweenAlpha.value);
		Assert.True(!first.activeSelf && second.activeSelf);

		second.SendMessage("OnSceneFinishEvent");
		Host.Run(0.2f);
		Assert.True(town.menu.tapToPlay.activeSelf);
		// After the last scene, Fire1 starts the intro camera animation; its OnFinishEvent then
		// destroys both scenes and returns to the town.
		Host.SetButton("Fire1", true);
		Host.Step();
		Assert.Equal("Anim_IntroCamera", intro.cam.GetComponent<Animator>().lastPlayedState);

		intro.cam.SendMessage("OnFinishEvent");
		Host.Step();
		Assert.True(first == null && second == null);
		AssertInTown(intro);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheFirstTownVisitRunsTheIntroStraightToTownWithoutScenesAndALaterVisitDoesNot()
	{
		int finished = 0;
		// The scene is registered so that every load rebuilds the Town and counts calls of
		// onFinishIntro.
		Host.RegisterScene("Town", () => town = Build(t => t.intro.onFinishIntro = () => finished++));
		SceneManager.LoadScene("Town");
		Host.Step();
		Assert.Equal(1, finished);
		AssertInTown(town.intro);

		// A second load finishes no intro and leaves both GameManager flags off.
		SceneManager.LoadScene("Town");
		Host.Step();
		Assert.Equal(1, finished);
		Assert.False(ASingleton<GameManager>.Instance.playIntro || ASingleton<GameManager>.Instance.isFirstTimeTownScene);
	}

	[Fact]
	public void HoldingFire1OverHalfASecondSkipsTheIntroAndAReleaseResetsTheTimer()
	{
		IntroScenesManager intro = Intro(1, 2);
		GameObject first = intro.scenes[0].gameObject;
		int restores = 0;
		Action<UM_BaseResult> onRestore = r => restores++;
		UM_InAppPurchaseManager.Client.OnRestoreFinished += onRestore;
		try
		{
			// Held 0.4 s, released, held 0.4 s: 0.8 s in total, but the release reset the timer,
			// so the intro is still open; 0.2 s more passes half a second and skips it.
			Host.SetButton("Fire1", true);
			Host.Run(0.4f);
			Host.SetButton("Fire1", false);
			Host.Step();
			Host.SetButton("Fire1", true);
			Host.Run(0.4f);
			Assert.True(intro.isIntroOpen);

			Host.Run(0.2f);
			Assert.True(first == null);
			AssertInTown(intro);
			// Skipping asks once for the game service connection and once for a purchase restore.
			Assert.Equal(1, Singleton<UM_GameServiceManager>.Instance.ConnectRequests);
			Assert.Equal(1, restores);
		}
		finally { UM_InAppPurchaseManager.Client.OnRestoreFinished -= onRestore; }
	}

	/// <summary>The outro scene: two animated scenes, fader, hold-to-skip text and theme; Start has run.</summary>
	OutroSceneManager Outro(bool loop, bool music)
	{
		// Builds the outro with two animated scenes; the music flag is set before the step, so
		// Start reads it.
		OutroSceneManager outro = null;
		Host.Build(() => {
			Make<PersistenceData>();
			outro = Make<OutroSceneManager>();
			outro.loopScene = loop;
			outro.holdToSkip = Make<TextMesh>("HoldToSkip").gameObject;
			outro.tweenAlpha = Make<TweenAlpha>("Fader");
			outro.ThemeOutro = Make<AudioSource>("Theme");
			for (int i = 0; i < 2; i++)
				outro.animScenes.Add(Make<OutroScene>("Scene" + i).gameObject);
		});
		PersistenceData.Instance.SaveData.Music = music;
		Host.Step();
		return outro;
	}

	[Fact]
	public void OutroPlaysBothScenesAndATapAfterTheEndLoadsTown()
	{
		OutroSceneManager outro = Outro(false, true);
		GameObject first = outro.animScenes[0], second = outro.animScenes[1];
		Assert.True(first.activeSelf && !second.activeSelf);
		Assert.True(outro.ThemeOutro.isPlaying);

		// OnFadeOutScene1 swaps to the second scene within 0.7 s, and the theme's volume is then
		// 0.7 to one decimal.
		first.SendMessage("OnFadeOutScene1");
		Host.Run(0.7f);
		Assert.True(!first.activeSelf && second.activeSelf);
		Assert.Equal(0.7f, outro.ThemeOutro.volume, 1);

		second.SendMessage("OnOutroFinish");
		Host.Run(0.3f);
		// OnOutroFinish ends both scenes but keeps the active scene until Fire1 has been held for
		// over a second.
		Assert.Equal(OutroSceneManager.State.AllFinished, outro.curState);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);

		Host.SetButton("Fire1", true);
		Host.Run(1.1f);
		Assert.Equal("Town", SceneManager.GetActiveScene().name);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false, true, "Town")]
	[InlineData(true, false, "Outro")]
	public void HoldingFire1SkipsTheOutro(bool loop, bool music, string next)
	{
		OutroSceneManager outro = Outro(loop, music);
		// The theme plays only when music is on in the save.
		Assert.Equal(music, outro.ThemeOutro.isPlaying);
		Host.Run(1.1f);

		// After 1.1 s of play, holding Fire1 for 0.7 s moves to Exiting; 1.1 s later the Town
		// loads, or the Outro again when loopScene is set.
		Host.SetButton("Fire1", true);
		Host.Run(0.7f);
		Assert.Equal(OutroSceneManager.State.Exiting, outro.curState);
		Host.Run(1.1f);
		Assert.Equal(next, SceneManager.GetActiveScene().name);
	}
}
