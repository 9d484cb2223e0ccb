/*
 * Drives the Intro, AppStoreIntro, Options and Game scenes and checks the static settings and
 * flags they leave on GUISettingss, GUIAbout and PlayIntroSound. Each test seeds PlayerPrefs or
 * those statics before Load, so the scene sees them when it starts. It then advances simulated
 * time with Run and asserts on the statics, on the Shown text and on loads, the list of scene
 * loads requested so far.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The intros and their licence check, the options screen, the instructions and the music.
public class StartTests : GameTest
{
    [Fact]
    public void IntroLoadsTheOptionsStaysLockedAndLoadsTheGameAfterTheVideo()
    {
        // Values are stored as strings; the asserts below expect them back as a float, an int and
        // two bools.
        PlayerPrefs.SetString("VolumeFX", "0.3");
        PlayerPrefs.SetString("Level", "2");
        PlayerPrefs.SetString("relaxMode", "1");
        PlayerPrefs.SetString("Instructions", "0");
        Load("Intro");
        // At 1.5 s the options are applied but no load is requested yet; the extra 0.6 s must
        // bring exactly one Game load.
        Run(1.5f);
        Assert.Equal(0.3f, GUISettingss.volumeFX);
        Assert.Equal(2, GUISettingss.selectionLevel);
        Assert.True(GUISettingss.relaxMode);
        Assert.False(GUISettingss.showInstructions);
        Assert.False(GUIAbout.unlocked);
        Assert.True(PlayIntroSound.allchecks);
        Assert.DoesNotContain("Download New Version", Shown);
        Assert.Empty(loads);
        Run(0.6f);
        Assert.Equal(new[] { "Game" }, loads);
    }

    [Theory]
    [InlineData("", "")]
    [InlineData("a@b.cd", "1234")]
    [InlineData("player@mail.example", "not-a-key")]
    public void IntroLocksWithoutAValidKey(string email, string key)
    {
        PlayerPrefs.SetString("Email", email);
        PlayerPrefs.SetString("KeyCode", key);
        // The flag is set to true first, so the assert proves the intro clears it rather than
        // merely leaving it unset.
        GUIAbout.unlocked = true;
        Load("Intro");
        Run(1.5f);
        Assert.False(GUIAbout.unlocked);
        Assert.Equal(email.Length > 6, Shown.Contains("Email or KeyCode is not correct."));
    }

    [Fact]
    public void IntroLoadsTheGameAt15SecondsWhileTheVideoStillPlays()
    {
        Load("Intro");
        // With a 60 s video, the load between 14.9 and 15.1 s cannot come from the video ending.
        Get<PlayIntroSound>().MyVideoTexture.duration = 60;
        Run(14.9f);
        Assert.Empty(loads);
        Run(0.2f);
        Assert.Equal(new[] { "Game" }, loads);
        Assert.False(GUIAbout.unlocked);
    }

    [Fact]
    public void AppStoreIntroLoadsTheOptionsKeepsLiteLockedAndLoadsTheGameAfterTheVideo()
    {
        PlayerPrefs.SetString("VolumeBG", "0.2");
        PlayerPrefs.SetString("xRated", "1");
        Load("AppStoreIntro");
        Run(1.5f);
        Assert.Equal(0.2f, GUISettingss.volumeBG);
        Assert.True(GUISettingss.xRated);
        // The App Store intro must set both lite and macappstore.
        Assert.True(GUISettingss.lite && GUIAbout.macappstore);
        Assert.False(GUIAbout.unlocked);
        Assert.Empty(loads);
        Run(0.6f);
        Assert.Equal(new[] { "Game" }, loads);
    }

    // A 640x360 screen halves the GUI: each click lands at half the control's own coordinates.
    [Fact]
    public void OptionsClicksChooseEachDifficultySetBothVolumesAndFlipTheToggles()
    {
        Screen.width = 640;
        Screen.height = 360;
        Load("Options");
        Run(0.1f);
        // The difficulty rows are clicked out of order (2, then 0, then 1), so each click must set
        // its own level rather than step through them.
        Click(140, 235);
        Assert.Equal(2, GUISettingss.selectionLevel);
        Click(140, 175);
        Assert.Equal(0, GUISettingss.selectionLevel);
        Click(140, 205);
        Assert.Equal(1, GUISettingss.selectionLevel);
        // Slider values come from the click position, so they are compared to two decimals only.
        Click(320, 190);
        Assert.Equal(0.5f, GUISettingss.volumeFX, 2);
        Click(295, 240);
        Assert.Equal(0.25f, GUISettingss.volumeBG, 2);
        // Four toggles sit 40 px apart in one column; one click each is expected to leave all of
        // them on.
        foreach (float y in new[] { 150, 190, 230, 270 }) Click(450, y);
        Assert.True(GUISettingss.xRated && GUISettingss.relaxMode && GUISettingss.fasterRender && GUISettingss.showInstructions);
    }

    [Fact]
    public void DownloadButtonOnlyWhenThePublishedMajorVersionDiffersAndNeverInTheAppStoreBuild()
    {
        PlayIntroSound.mayorversion = "2";
        // This builds "2" as a separate string instance, so the versions must compare equal by
        // value for the button to stay hidden.
        PlayIntroSound.publmayorversion = new string('2', 1);
        Load("Options");
        Run(0.1f);
        Assert.DoesNotContain("Download New Version", Shown);
        PlayIntroSound.publmayorversion = "3";
        // Run again after changing the statics: Shown reflects the GUI pass that follows the
        // change.
        Run(0.1f);
        Assert.Contains("Download New Version", Shown);
        // The App Store flag hides the button even though the versions still differ.
        GUIAbout.macappstore = true;
        Run(0.1f);
        Assert.DoesNotContain("Download New Version", Shown);
    }

    [Fact]
    public void InstructionsShowUntilAKeyThenTheHudShowsAndTheSongPlays()
    {
        GUISettingss.showInstructions = true;
        Load("Game");
        Run(0.5f);
        // The HUD children are captured while hidden, so the same objects are checked again after
        // the key.
        var hud = Find("HUD").transform.Cast<Transform>().ToList();
        Assert.Contains("instructions", Shown);
        Assert.All(hud, c => Assert.False(c.gameObject.activeInHierarchy));
        Input.anyKeyDown = true;
        Run(0.1f);
        Assert.DoesNotContain("instructions", Shown);
        Assert.All(hud, c => Assert.True(c.gameObject.activeInHierarchy));
        Assert.True(Find("SongVoice").animation.isPlaying);
    }

    [Fact]
    public void WithInstructionsOffTheHudShowsAtOnceAndTheSongPlaysOnce()
    {
        Load("Game");
        Run(0.1f);
        Assert.DoesNotContain("instructions", Shown);
        Assert.All(Find("HUD").transform.Cast<Transform>(), c => Assert.True(c.gameObject.activeInHierarchy));
        var song = Find("SongVoice").animation;
        // The Song clip is moved to just before 60 s; 0.1 s later it must have stopped rather than
        // looped.
        song["Song"].time = 59.99f;
        Run(0.1f);
        Assert.False(song.isPlaying);
    }

    [Fact]
    public void SongEventsPlayCameraAndVoiceAtHalfTheMusicVolumeAndEndSongStopsBoth()
    {
        GUISettingss.volumeBG = 0.6f;
        Load("Game");
        Run(0.1f);
        var music = Find("Main Camera").audio;
        var voice = Find("SongVoice").audio;
        Assert.True(music.isPlaying && voice.isPlaying);
        // A volumeBG of 0.6 gives 0.3 on both sources.
        Assert.Equal(0.3f, music.volume, 3);
        Assert.Equal(0.3f, voice.volume, 3);
        Find("SongVoice").animation["Song"].time = 59.99f;
        // A single 1/60 s step carries the clip past its end, which must stop both the camera
        // music and the voice.
        Engine.Step(1 / 60f);
        Assert.False(music.isPlaying || voice.isPlaying);
    }

    [Fact]
    public void SongStopsWhileInstructionsShowAndStaysSilentWithNoLives()
    {
        GUISettingss.showInstructions = true;
        Load("Game");
        Run(0.1f);
        var song = Find("SongVoice").animation;
        var music = Find("Main Camera").audio;
        // The song is started by hand while instructions show; within 0.1 s both it and the camera
        // music must be stopped again.
        song.Play();
        Run(0.1f);
        Assert.False(song.isPlaying || music.isPlaying);
        // With no lives left, the key press restarts the song but leaves the camera music silent.
        PlayerController.rustyLives = 0;
        Input.anyKeyDown = true;
        Run(0.1f);
        Assert.True(song.isPlaying);
        Assert.False(music.isPlaying);
    }
}
