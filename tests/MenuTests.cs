using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The menu, back key, music, boards, cloud-save helper, shop and debug panel.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void MenuShowsTheChosenCharacterAndLeadsToEachScene()
    {
        // ActiveSkin 2 selects the object named Character3, just as ActiveSkin 1 selects
        // Character2 in the run tests.
        PlayerPrefs.SetInt("ActiveSkin", 2);
        StartToMenu();

        GameObject character = Named<Animator>("Character3").gameObject;
        Assert.Equal(new Vector3(0.91f, 0f, -1.76f), character.transform.position);
        Assert.True(character.GetComponent<Animator>().enabled && character.GetComponent<CharacterController>().enabled);
        Frames(1800);
        Assert.Equal("Bord", character.GetComponent<Animator>().state);

        foreach (string scene in new[] { "Settings", "Shop", "Game" })
        {
            // Each To method is looked up by name. The Game scene reports its page as Play rather
            // than its own name.
            typeof(MainMenu).GetMethod("To" + scene).Invoke(Find<MainMenu>(), null);
            Frames(1);
            Assert.Equal(scene, Scene);
            Assert.Equal(scene == "Game" ? "Play" : scene, Page);
            Assert.True(Named<AudioSource>("ButtonClickSound").isPlaying);
            // LoadScene only sets the pending scene, so the next frame ends by rebuilding Menu for
            // the following pass.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
            Frames(1);
        }
    }

    [Fact]
    public void BackKeyFollowsThePage()
    {
        StartToMenu();
        Find<MainMenu>().ToSettings();
        Frames(1);
        GameManager.Instance.Coins = 9;

        // PressKey marks Escape for the next frame only. Here it leads from Settings back to Main
        // and saves: in the save string, %0%9 is record 0 and coins 9, and the final 1 is sound
        // on.
        PlayerLoop.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.Equal("Menu", Scene);
        Assert.Equal("Main", Page);
        Assert.EndsWith("%0%9|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));

        // On the Play page, Escape neither quits nor leaves the menu scene.
        BackButton.manager.nowPage = "Play";
        PlayerLoop.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(PlayerLoop.HasQuit);
        Assert.Equal("Menu", Scene);

        // From the Death page, Escape returns to Main, stops the game music and raises the menu
        // music from 0.08 back to 0.2.
        BackButton.manager.nowPage = "Death";
        Music.player.EnterGame();
        Music.player.SoundDown();
        GameManager.Instance.Coins = 10;
        PlayerLoop.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.Equal("Main", Page);
        Assert.False(Music.player.GameSound.isPlaying);
        Assert.Equal(0.2f, Music.player.MainMenuSound.volume);
        Assert.EndsWith("%0%10|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));

        // On Main, Escape quits: PlayerLoop sends OnApplicationQuit before setting HasQuit, and
        // coins 11 end up saved.
        GameManager.Instance.Coins = 11;
        PlayerLoop.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.True(PlayerLoop.HasQuit);
        Assert.EndsWith("%0%11|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));
    }

    [Fact]
    public void MusicPlaysWithSoundOn()
    {
        StartToMenu();
        Music music = Music.player;
        Assert.True(music.MainMenuSound.isPlaying);

        music.EnterGame();
        Assert.True(music.GameSound.isPlaying && music.MainMenuSound.isPlaying);
        music.SoundDown();
        Assert.Equal(0.08f, music.MainMenuSound.volume);
        music.SoundUp();
        Assert.Equal(0.2f, music.MainMenuSound.volume);
        music.OutGame();
        Assert.False(music.GameSound.isPlaying);
    }

    [Fact]
    public void SoundOffSilencesMusicAndClicks()
    {
        // The last field of the save string, 0 here, turns sound off.
        PlayerPrefs.SetString("SaveString", SaveString(DateTime.Now.Ticks, 0, 0, sound: 0));
        StartToMenu();

        Find<MainMenu>().ToShop();
        Music.player.EnterGame();

        Assert.False(Named<AudioSource>("MainMenuSound").isPlaying);
        Assert.False(Named<AudioSource>("GameSound").isPlaying);
        Assert.False(Named<AudioSource>("ButtonClickSound").isPlaying);
    }

    [Fact]
    public void BoardsAskForSignInFirst()
    {
        StartToMenu();

        // Signed out, opening the achievements board prints no screen. SignIn only sets the
        // account variable, and the next Open prints one.
        Find<GPSAchievementsBoard>().Open();
        Assert.DoesNotContain("achievements screen", Output);

        SignIn();
        Find<GPSAchievementsBoard>().Open();
        Assert.Contains("[Play Games] achievements screen", Output);
        Find<GPSLeaderBoard>().Open();
        Assert.Contains("[Play Games] leaderboard screen: YOUR_LEADERBOARD_ID", Output);
    }

    [Fact]
    public void CloudSaveSystemMovesOneStringToAndFromTheSavedGame()
    {
        StartToMenu();
        string save = CloudSave("game_save_name");
        // Signed out, saving writes no file and the picker closes with an authentication error.
        GPG_CloudSaveSystem.Instance.SaveToCloud();
        GPG_CloudSaveSystem.Instance.showUI();
        Assert.False(File.Exists(save));
        Assert.Contains("Save game picker closed: AuthenticationError", Output);

        SignIn();
        Social.localUser.Authenticate(success => { });
        WriteCloudSave("progress", "game_save_name");
        GPG_CloudSaveSystem.Instance.LoadFromCloud();
        // The file is overwritten after loading, so SaveToCloud is seen to write back the loaded
        // string, progress, rather than what is on disk.
        File.WriteAllText(save, "other");
        GPG_CloudSaveSystem.Instance.SaveToCloud();
        Assert.Equal("progress", File.ReadAllText(save));

        GPG_CloudSaveSystem.Instance.showUI();
        Assert.Contains("[Play Games] saved games screen \"player@example.com's saves\": picked game_save_name", Output);
    }

    [Fact]
    public void ShopCharacterPlaysItsIdleAnimation()
    {
        StartToMenu();
        Find<MainMenu>().ToShop();
        // The shop starts on the second frame; the longest first wait is 1800 frames.
        Frames(1802);

        Assert.Equal("Bord", Named<Animator>("ShopCharacter").state);
    }

    [Fact]
    public void DebugPanelSetsAndAddsText()
    {
        StartToMenu();

        // SetDebuggerText replaces the text and AddDebuggerText appends to it.
        Debugger.Instance.SetDebuggerText("score ");
        Debugger.Instance.AddDebuggerText("42");

        Assert.Equal("score 42", TextOf("Debugger"));
    }
}
