/*
 * Makes sure Firebase dependencies are available before pointing the app at its database URL. If
 * they are missing, it tries to fix them asynchronously and checks again in the continuation.
 * GetPlayerName subscribes to the signed-in user's node under Players and caches its Username on
 * each change.
 */
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;
using UnityEngine;

public class DatabaseManager
    {
        private string _playerName;

        /// <summary>
        /// Starts as unavailable until InitDatabase checks the real status.
        /// </summary>
        private DependencyStatus _dependecyStatus = DependencyStatus.UnavailableOther;

        public DatabaseManager()
        {            
        }

        public void InitDatabase()
        {
            _dependecyStatus = FirebaseApp.CheckDependencies();
            if (_dependecyStatus != DependencyStatus.Available)
            {
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    // Status is checked again rather than inferred from the fix task, and
                    // CyberDungeonDB runs only if the check passes.
                    _dependecyStatus = FirebaseApp.CheckDependencies();

                    if (_dependecyStatus == DependencyStatus.Available)
                    {
                        CyberDungeonDB();
                    }
                    else
                    {
                        Debug.LogError("Could not resolve all Firebase dependencies: " + _dependecyStatus);
                    }
                     
                });
            }
            else
            {
                CyberDungeonDB();
            }
        }

        public void GetPlayerName()
        {
            FirebaseDatabase.DefaultInstance
                 .GetReference("Players").Child(FirebaseAuth.DefaultInstance.CurrentUser.UserId).ValueChanged += (object sender2, ValueChangedEventArgs e2) =>
                 {
                     if (e2.DatabaseError != null)
                     {
                        Debug.LogError("DB error: " + e2.DatabaseError.Message);
                        return;
                     }

                     // An error or an empty node leaves _playerName unchanged.
                     if (e2.Snapshot != null && e2.Snapshot.ChildrenCount > 0)
                     {
                        Debug.Log("Player Name: " + e2.Snapshot.Child("Username").Value);
                        _playerName = e2.Snapshot.Child("Username").Value.ToString();
                     }
                 };
        }

        private void CyberDungeonDB()
        {
            FirebaseApp app = FirebaseApp.DefaultInstance;
            // The fixed URL applies only when the app options carry no DatabaseUrl. When they do,
            // the next call overrides it.
            FirebaseEditorExtensions.SetEditorDatabaseUrl(app, "https://game-db.example/");
            if (app.Options.DatabaseUrl != null)
            {
                FirebaseEditorExtensions.SetEditorDatabaseUrl(app, app.Options.DatabaseUrl);
            }
        }
    }
