// Small working replacement for Google Play Games' saved games: each save is a file under
// savedgames/ in the data folder, with its description and played time beside it in NAME.meta.
// Callbacks run at once; signed out, every call answers AuthenticationError. The picker screen
// prints one line and the player picks the first save, or creates one when there is none.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success, AuthenticationError }

    public enum SelectUIStatus { SavedGameSelected, AuthenticationError }

    public interface ISavedGameMetadata
    {
        string Description { get; }
        TimeSpan TotalTimePlayed { get; }
    }

    public class SavedGameMetadataUpdate
    {
        internal string description;
        internal TimeSpan? playedTime;

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            public Builder WithUpdatedDescription(string description)
            {
                update.description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                update.playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    class SavedGameFile : ISavedGameMetadata
    {
        public string Path;
        public string Description { get; set; } = "";
        public TimeSpan TotalTimePlayed { get; set; }

        /// <summary>Opens the save, creating an empty one when there is none.</summary>
        public static SavedGameFile Open(string filename)
        {
            string folder = System.IO.Path.Combine(Application.persistentDataPath, "savedgames");
            Directory.CreateDirectory(folder);
            SavedGameFile save = new SavedGameFile { Path = System.IO.Path.Combine(folder, filename) };
            if (!File.Exists(save.Path)) File.WriteAllBytes(save.Path, new byte[0]);
            if (File.Exists(save.Path + ".meta"))
            {
                string[] meta = File.ReadAllLines(save.Path + ".meta");
                save.Description = meta[0];
                save.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(meta[1]));
            }
            return save;
        }
    }

    class SavedGameClient : ISavedGameClient
    {
        readonly ILocalUser user;

        public SavedGameClient(ILocalUser user)
        {
            this.user = user;
        }

        /// <summary>
        /// The source and the conflict strategy are ignored here, since one local file per name
        /// leaves nothing to resolve, unlike the library, which reconciles cloud copies.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated) callback(SavedGameRequestStatus.AuthenticationError, null);
            else callback(SavedGameRequestStatus.Success, SavedGameFile.Open(filename));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!user.authenticated) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
            else completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(((SavedGameFile)metadata).Path));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            SavedGameFile save = (SavedGameFile)metadata;
            // Writing replaces the local file at once, whereas the library sends the commit to
            // Google's servers.
            File.WriteAllBytes(save.Path, updatedBinaryData);
            save.Description = updateForMetadata.description ?? save.Description;
            save.TotalTimePlayed = updateForMetadata.playedTime ?? save.TotalTimePlayed;
            File.WriteAllLines(save.Path + ".meta", new[] { save.Description, save.TotalTimePlayed.Ticks.ToString() });
            callback(SavedGameRequestStatus.Success, save);
        }

        /// <summary>
        /// The display limit and the create and delete flags are ignored here, and no screen
        /// appears; the library shows Google's picker and waits for the player's choice.
        /// </summary>
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!user.authenticated)
            {
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }
            string folder = Path.Combine(Application.persistentDataPath, "savedgames");
            Directory.CreateDirectory(folder);
            string first = Directory.GetFiles(folder).Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            string picked = first == null ? "New save" : Path.GetFileName(first);
            Console.WriteLine("[Play Games] saved games screen \"" + uiTitle + "\": picked " + picked);
            callback(SelectUIStatus.SavedGameSelected, SavedGameFile.Open(picked));
        }
    }
}
