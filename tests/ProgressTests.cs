/*
 * Checks how saved progress is chosen at start-up and where it is written: the local PlayerPrefs
 * string, the cloud file under the data folder, or both, depending on whether the test signed in.
 * Save strings come from SaveString, whose first field is a tick count that decides which copy is
 * newer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Loading the progress at start-up and saving it.</summary>
public class ProgressTests : GameTest
{
    [Fact]
    public void SignedOutTheLocalSaveOpensTheMenu()
    {
        PlayerPrefs.SetString("SaveString", SaveString(DateTime.Now.Ticks, 120, 340));
        // The cloud copy is newer and holds larger numbers, yet signed out only the local one is
        // read.
        WriteCloudSave(SaveString(DateTime.Now.Ticks + 1000, 999, 999));

        StartToMenu();

        Assert.Equal("120", TextOf("Record"));
        Assert.Equal("340", TextOf("Coins"));

        // Signed out, LoadCloud still marks the save as loaded.
        GameManager.Instance.SaveLoaded = false;
        GameManager.Instance.LoadCloud();
        Assert.True(GameManager.Instance.SaveLoaded);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SignedInTheNewerCopyWins(bool cloudIsNewer)
    {
        long now = DateTime.Now.Ticks;
        // The copy with the larger tick count, now + 1000, is the one whose record and coins are
        // expected.
        PlayerPrefs.SetString("SaveString", SaveString(cloudIsNewer ? now : now + 1000, 10, 20));
        WriteCloudSave(SaveString(cloudIsNewer ? now + 1000 : now, 30, 40));
        SignIn();

        StartToMenu();

        Assert.Equal(cloudIsNewer ? 30 : 10, GameManager.Instance.HighScore);
        Assert.Equal(cloudIsNewer ? 40 : 20, GameManager.Instance.Coins);
    }

    [Fact]
    public void NothingSavedGivesTheDefaults()
    {
        SignIn();

        StartToMenu();

        Assert.Equal(new[] { 1, 0, 0, 100, 0, 200, 0, 300, 0, 500, 0, 700 }, GameManager.Instance.ShopData);
        Assert.Equal(1, GameManager.Instance.SettingsData[0]);
        Assert.Equal("0", TextOf("Record"));
    }

    [Fact]
    public void QuittingSavesLocallyAndToTheCloudAndClearingResets()
    {
        SignIn();
        StartToMenu();
        GameManager.Instance.HighScore = 55;
        GameManager.Instance.Coins = 77;

        // Quitting writes the same string locally and to the cloud, plus a .meta file whose first
        // line starts with "Saved Game at".
        Application.Quit();

        Assert.EndsWith("%55%77|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));
        Assert.EndsWith("%55%77|1%0%0%0%0%0|1", File.ReadAllText(CloudSave()));
        Assert.StartsWith("Saved Game at ", File.ReadAllLines(CloudSave() + ".meta")[0]);

        // ClearCloud resets record and coins to 0 in both copies, keeping the first skin owned and
        // sound on.
        GameManager.Instance.ClearCloud();

        Assert.EndsWith("%0%0|1%0%0%0%0%0|1", File.ReadAllText(CloudSave()));
        Assert.EndsWith("%0%0|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));
    }

    [Fact]
    public void SignedOutSavingStaysLocal()
    {
        StartToMenu();
        GameManager.Instance.Coins = 5;

        GameManager.Instance.SaveCloud();

        Assert.EndsWith("%0%5|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));
        Assert.False(File.Exists(CloudSave()));
    }
}
