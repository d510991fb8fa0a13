/*
 * Keeps the player's progress (high score, coins, owned skins, sound setting, play time) in one
 * object that outlives scene loads, stored as one text record both in PlayerPrefs under SaveString
 * and in a Google Play saved game. Start signs in and loads from the cloud, or locally if sign-in
 * fails; saving writes the local copy and then opens the cloud file. The shared isSaving flag
 * decides whether the open callback writes or reads, so it is set before each open. On reading,
 * the local and cloud records are compared by their leading tick stamp and the newer one is parsed
 * into the fields.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System;

public class GameManager : MonoBehaviour
{
    public int HighScore;
    public int Coins;
    public float TimePlayed;

    public int[] ShopData;
    public int[] SettingsData;

    public static GameManager Instance;
    public float LastSave { get; set; }
    public float PlaytimeSinceSave { get; set; }
    /// <summary>
    /// Play time carried over from the last save plus the seconds since it; for example LastSave
    /// 100, Time.time 160 and PlaytimeSinceSave 500 give 560.
    /// </summary>
    public float TotalPlaytime { get { return Time.time - LastSave + PlaytimeSinceSave; } }

    /// <summary>
    /// Indexes ShopData: even values hold a skin's owned flag and odd values its price, so both are
    /// interleaved in one array; only the owned flags go into the save record.
    /// </summary>
    public enum ShopStaff
    {
        Skin_1_O = 0,
        Skin_1_P = 1,
        Skin_2_O = 2,
        Skin_2_P = 3,
        Skin_3_O = 4,
        Skin_3_P = 5,
        Skin_4_O = 6,
        Skin_4_P = 7,
        Skin_5_O = 8,
        Skin_5_P = 9,
        Skin_6_O = 10,
        Skin_6_P = 11
    }
    /// <summary>
    /// Indexes SettingsData; Sound holds 1 when sound is on, which is the value Music checks.
    /// </summary>
    public enum SettingsStaff
    {
        Sound = 0
    }

    bool isSaving;
    bool hasBeenWarnedLocalSave;

    /// <summary>
    /// Set true at the end of a successful LoadFromString; the loading scene waits for it before
    /// opening the menu.
    /// </summary>
    public bool SaveLoaded { get; set; }

    /// <summary>
    /// Keeps the first GameManager alive across scene loads and destroys any later copy, so
    /// Instance stays on the object that loaded the save.
    /// </summary>
    void MakeThisTheOnlyGameManager()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The arrays are sized from the enum member counts before sign-in starts, because the load
        // callbacks write into them.
        ShopData = new int[System.Enum.GetNames(typeof(ShopStaff)).Length];
        SettingsData = new int[System.Enum.GetNames(typeof(SettingsStaff)).Length];
        MakeThisTheOnlyGameManager();

        PlayGamesClientConfiguration config = new
        PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        
        Social.localUser.Authenticate((bool success) =>
        {
            if (success) LoadCloud();
            else LoadLocal();
        });
        // Prices go into the P slots, which loading never writes, so their order against the
        // sign-in callback does not matter.
        GetShopPrices();
    }

    /// <summary>
    /// A missing SaveString key reads as an empty string, which LoadFromString replaces with a
    /// fresh save.
    /// </summary>
    public void LoadLocal()
    {
        LoadFromString(PlayerPrefs.GetString("SaveString"));
    }

    public void LoadCloud()
    {
        // Clearing isSaving makes SavedGameOpened read the file instead of writing it.
        isSaving = false;
        
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("ForestRunSave",
                                                                                 DataSource.ReadCacheOrNetwork,
                                                                                 ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                 SavedGameOpened);
    }

    public void SaveLocal()
    {
        PlayerPrefs.SetString("SaveString", GetSaveString());
    }

    public void SaveCloud()
    {
        // Both branches store the record locally; only a signed-in player also gets the cloud
        // write, whose result is just logged.
        if(Social.localUser.authenticated)
        {
            isSaving = true;
            hasBeenWarnedLocalSave = false;
            SaveLocal();
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("ForestRunSave",
                                                                                     DataSource.ReadCacheOrNetwork,
                                                                                     ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                     SavedGameOpened);
        }
        else
        {
            hasBeenWarnedLocalSave = true;
            SaveLocal();
        }
    }
    public void ClearLocal()
    {
        PlayerPrefs.SetString("SaveString", GetEmptySaveString());
    }

    public void ClearCloud()
    {
        if (Social.localUser.authenticated)
        {
            isSaving = true;
            hasBeenWarnedLocalSave = false;
            ClearLocal();
            // The cloud is written from memory, so the cleared progress is loaded there first.
            LoadLocal();
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("ForestRunSave",
                                                                                     DataSource.ReadCacheOrNetwork,
                                                                                     ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                     SavedGameOpened);
        }
        else
        {
            hasBeenWarnedLocalSave = true;
            ClearLocal();
        }
    }

    /// <summary>
    /// Runs after every open started here; the isSaving value set by the caller picks between
    /// writing and reading.
    /// </summary>
    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if (isSaving)
            {
                // GetSaveString moves the play-time baseline to now, so TotalPlaytime on the next
                // line still equals the total just written into the record.
                byte[] savedData = System.Text.Encoding.ASCII.GetBytes(GetSaveString());
                TimeSpan playTime = TimeSpan.FromSeconds(TotalPlaytime);
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(playTime)
                    .WithUpdatedDescription("Saved Game at " + DateTime.Now);
                // The played time set here is what the longest-playtime conflict strategy compares
                // when cloud versions differ.
                SavedGameMetadataUpdate updatedMetadata = builder.Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
            
        }
        else if (!isSaving)
        {
            // The cloud save could not be opened, so the local save is loaded instead.
            LoadLocal();
        }
    }

    /// <summary>
    /// Chooses between the cloud record and the PlayerPrefs record by the tick stamp that each one
    /// starts with.
    /// </summary>
    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            string stringData = System.Text.Encoding.ASCII.GetString(data);
            string savedData = PlayerPrefs.GetString("SaveString");

            ulong cTicks, lTicks;
            // TryParse leaves 0 for an empty or unreadable stamp, so 0 marks that copy as absent.
            ulong.TryParse(stringData.Split('%')[0], out cTicks);
            ulong.TryParse(savedData.Split('%')[0], out lTicks);
            // If one copy is absent the other is used, and with neither a fresh save is built;
            // with both, the larger stamp wins and a tie goes to the cloud, e.g. cloud 500 and
            // local 700 load the local record.
            if (cTicks == 0 || lTicks == 0)
            {
                if (cTicks != 0)
                {
                    LoadFromString(stringData);
                }
                else if (lTicks != 0)
                {
                    LoadFromString(savedData);
                }
                else
                {
                    LoadFromString(GetEmptySaveString());
                }
            }
            else
            {
                LoadFromString(lTicks > cTicks ? savedData : stringData);
            }
        }
        else
        {
            // A failed read falls back to the local record.
            LoadLocal();
        }
    }

    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        Debug.Log(status);
    }

    /// <summary>
    /// Parses a record of the form ticks%playtime%highscore%coins|six owned flags|sound into the
    /// fields; the tick stamp is not read here.
    /// </summary>
    private void LoadFromString(string savedData)
    {
        // Skin 1 is marked owned before parsing; a parsed record then overwrites the flag with its
        // own value.
        if (ShopData[(int)ShopStaff.Skin_1_O] == 0)
        {
            ShopData[(int)ShopStaff.Skin_1_O] = 1;
        }

        if (savedData == string.Empty)
        {
            //used for when no save files are found
            LoadFromString(GetEmptySaveString());
            return;
        }
        string[] saveSplit = savedData.Split('|');

        string[] saveGeneralStats = saveSplit[0].Split('%');
        // The saved play time becomes the new carry-over; LastSave keeps its current value.
        PlaytimeSinceSave = float.Parse(saveGeneralStats[1]);
        HighScore = int.Parse(saveGeneralStats[2]);
        Coins = int.Parse(saveGeneralStats[3]);

        string[] saveShopStats = saveSplit[1].Split('%');
        ShopData[(int)ShopStaff.Skin_1_O] = int.Parse(saveShopStats[0]);
        ShopData[(int)ShopStaff.Skin_2_O] = int.Parse(saveShopStats[1]);
        ShopData[(int)ShopStaff.Skin_3_O] = int.Parse(saveShopStats[2]);
        ShopData[(int)ShopStaff.Skin_4_O] = int.Parse(saveShopStats[3]);
        ShopData[(int)ShopStaff.Skin_5_O] = int.Parse(saveShopStats[4]);
        // Records with only five shop flags leave skin 6 unowned.
        if (saveShopStats.Length == 5)
        {
            ShopData[(int)ShopStaff.Skin_6_O] = 0;
        }
        else
        {
            ShopData[(int)ShopStaff.Skin_6_O] = int.Parse(saveShopStats[5]);
        }

        string[] savesettingsStats = saveSplit[2].Split('%');
        SettingsData[(int)SettingsStaff.Sound] = int.Parse(savesettingsStats[0]);

        SaveLoaded = true;
    }

    /// <summary>
    /// Builds the record in the format LoadFromString reads, with the current DateTime ticks first
    /// so a later load can tell which copy is newer.
    /// </summary>
    private string GetSaveString()
    {
        string savedData = string.Empty;

        //General stats save
        savedData +=
            DateTime.Now.Ticks.ToString() + '%' +
            TotalPlaytime.ToString() + '%' +
            HighScore.ToString() + '%' +
            Coins.ToString() +
            '|';
        // Resetting the baseline after the total is written stops the same seconds being counted
        // again at the next save.
        PlaytimeSinceSave = TotalPlaytime;
        LastSave = Time.time;

        //skins status save
        savedData +=
            ShopData[(int)ShopStaff.Skin_1_O].ToString() + '%' +
            ShopData[(int)ShopStaff.Skin_2_O].ToString() + '%' +
            ShopData[(int)ShopStaff.Skin_3_O].ToString() + '%' +
            ShopData[(int)ShopStaff.Skin_4_O].ToString() + '%' +
            ShopData[(int)ShopStaff.Skin_5_O].ToString() + '%' +
            ShopData[(int)ShopStaff.Skin_6_O].ToString() +
            '|';

        //settings save
        savedData +=
             SettingsData[(int)SettingsStaff.Sound].ToString();

        return savedData;
    }
    /// <summary>
    /// Produces a fresh-start record shaped like the current one: current ticks, zero play time,
    /// high score and coins, skin 1 owned, the other skins not, and sound on, e.g.
    /// ticks%0%0%0|1%0%0%0%0%0|1.
    /// </summary>
    private string GetEmptySaveString()
    {
        // This call only supplies the section and field counts, though it also moves the play-time
        // baseline.
        string save = GetSaveString();
        string emptySave = string.Empty;
        string[] parse = save.Split('|');
        for (int i = 0; i < parse.Length; i++)
        {
            string[] words = parse[i].Split('%');
            for (int j = 0; j < words.Length; j++)
            {
                if (i == 0 && j == 0)
                {
                    emptySave += DateTime.Now.Ticks.ToString();
                }
                else if (i == 1 && j == 0)
                {
                    emptySave += "1";
                }
                else if (i == 2 && j == 0)
                {
                    emptySave += "1";
                }
                else
                {
                    if (j == 0)
                    {
                        emptySave += "0";
                    }
                    else
                    {
                        emptySave += "%0";
                    }
                }
            }
            // Sections are rejoined with '|' except after the last one.
            if (i != (parse.Length - 1))
            {
                emptySave += "|";
            }
        }
        return emptySave;
    }

    /// <summary>
    /// Skin 1 is free; the others cost 100, 200, 300, 500 and 700.
    /// </summary>
    private void GetShopPrices()
    {
        ShopData[(int)ShopStaff.Skin_1_P] = 0;
        ShopData[(int)ShopStaff.Skin_2_P] = 100;
        ShopData[(int)ShopStaff.Skin_3_P] = 200;
        ShopData[(int)ShopStaff.Skin_4_P] = 300;
        ShopData[(int)ShopStaff.Skin_5_P] = 500;
        ShopData[(int)ShopStaff.Skin_6_P] = 700;
    }

    /// <summary>
    /// Quitting stores the save locally in both cases and also in the cloud when signed in.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveCloud();
    }
}
