using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Lazily created plain-class singleton. It keeps one save string in memory and moves it to and
/// from a single Play Games saved game named by m_saveName.
/// </summary>
public class GPG_CloudSaveSystem
{
    private static GPG_CloudSaveSystem _instance;

    // Filename
    private static string m_saveName = "game_save_name";

    // Data string to write to file
    private string saveString = string.Empty;

    // Saving state
    private bool m_saving = false;

    // Singleton
    public static GPG_CloudSaveSystem Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GPG_CloudSaveSystem();
            }
            return _instance;
        }
    }

    // Authentication
    private bool Authenticated
    {
        get { return Social.Active.localUser.authenticated; }
    }

    // Save File process the data to merge local and cloud data
    private void ProcessCloudData(byte[] cloudData)
    {
        // A null read leaves the in-memory string as it was.
        if (cloudData == null)
        {
            Debug.Log("No data saved to the cloud yet...");
            return;
        }

        Debug.Log("Decoding cloud data from bytes.");
        string stringData = FromBytes(cloudData);

        Debug.Log("Merging with existing game progress.");
        MergeWith(stringData);
    }

    // Load the file from the cloud
    public void LoadFromCloud()
    {
        Debug.Log("Loading game progress from the cloud.");
        // Both open paths share this flag. SavedGameOpened acts on its value when the callback
        // arrives, not when the request was made.
        m_saving = false;

        // Call automatic resolution - continue with either local or server version.
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
    }

    // Save to the cloud
    public void SaveToCloud()
    {
        // Unlike loading, saving checks sign-in first. When signed out, nothing is opened and only
        // a log line results.
        if (Authenticated)
        {
            Debug.Log("Saving progress to the cloud... filename: " + m_saveName);
            m_saving = true;
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            Debug.Log("Not authenticated!");
        }
    }

    // Gets called after file was opened 
    void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // The metadata update below carries no fields, so the played time and description
            // stored with the saved game stay as they were.
            if (m_saving) // If saving then save to the cloud
            {
                byte[] savedData = ToBytes();

                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
            }
            else // If data is coming then read the data from the cloud
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else
        {
            Debug.LogWarning("Error opening game: " + status);
        }
    }

    // Gets called after file was read, copies data
    void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);
            ProcessCloudData(data);
        }
        else
        {
            Debug.LogWarning("Error reading game: " + status);
        }
    }

    // Gets called after the file was written
    void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Game " + game.Description + " written");
        }
        else
        {
            Debug.LogWarning("Error saving game: " + status);
        }
    }

    // Merge cloud data and local data
    private void MergeWith(string other)
    {
        // An empty string never replaces the held one. Any other string replaces it whole, with no
        // field-by-field merge.
        if (other != string.Empty)
        {
            //load the latest date..
            saveString = other;
        }
        else
        {
            Debug.Log("Loaded save string doesn't have any content");
        }
    }

    // Turn string into bytes
    private byte[] ToBytes()
    {
        // UTF-8 is used both ways, so FromBytes returns exactly what ToBytes encoded.
        return System.Text.Encoding.UTF8.GetBytes(saveString);
    }

    // Turn byte into the string
    private string FromBytes(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    public void showUI()
    {
        // This callback ignores the chosen save, so picking one loads nothing.
        ShowSaveSystemUI(Social.localUser, (status, saveGame) => {});
    }

    // Default save system UI
    void ShowSaveSystemUI(ILocalUser user, Action<SelectUIStatus, ISavedGameMetadata> callback) {

        //Maximum number of saved games to show on the saved game selection UI.
        uint maxNumToDisplay = 3;

        //Set to true to show a UI element that allows the player to create a new saved game from the saved game selection UI.
        bool showCreateSaveUI = true;

        //Set to true to show a UI element that allows the player to delete a saved game from the saved game selection UI.
        bool showDeleteSaveUI = true;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (savedGameClient != null) {
            savedGameClient.ShowSelectSavedGameUI(user.userName + "'s saves",
                                                                   maxNumToDisplay,
                                                                   showCreateSaveUI,
                                                                   showDeleteSaveUI,
            (SelectUIStatus status, ISavedGameMetadata saveGame) => {
                // A cancelled or failed picker closes. Only a selection reaches the callback.
                if(status != SelectUIStatus.SavedGameSelected) {
                    Debug.LogWarning("Save game picker closed: " + status);
                } else {
                    if(callback != null) callback.Invoke(status, saveGame);
                    else return;
                }
            });
        } else {
            Debug.LogError("Save Game client is null...");
            return;
        }
    }
        
}
