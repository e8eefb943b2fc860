// Plain stand-in for the Firebase sign-in service and its Realtime Database (Firebase, Firebase.Auth,
// Firebase.Database, Firebase.Unity.Editor), kept in memory: nothing connects to a server. The
// database starts with the JSON file named by FIREBASE_DATABASE_JSON, if any. A user's id is the
// account's email, or its Google name. Not Firebase's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class AppOptions
    {
        public string DatabaseUrl { get; set; }
    }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();
        internal string databaseUrl;
        /// <summary>
        /// Always Available here; the SDK can report missing Google Play services on Android.
        /// </summary>
        public static DependencyStatus CheckDependencies() => DependencyStatus.Available;
        public static Task FixDependenciesAsync() => Task.CompletedTask;
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        /// <summary>Stores the URL; nothing connects.</summary>
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => app.databaseUrl = url;
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        internal string password;
        public string UserId { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public class Credential
    {
        internal string idToken;
    }

    public static class GoogleAuthProvider
    {
        public static Credential GetCredential(string idToken, string accessToken) => new Credential { idToken = idToken };
    }

    public class FirebaseAuth
    {
        /// <summary>The Google stand-in's ID tokens carry the account's name after this prefix.</summary>
        internal const string GoogleToken = "google-id-token:";
        private readonly Dictionary<string, FirebaseUser> _accounts = new Dictionary<string, FirebaseUser>();

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            // Only an email already in use is refused here; Firebase also rejects a malformed
            // email and a password under six characters.
            if (_accounts.ContainsKey(email))
                return Task.FromException<FirebaseUser>(new Exception("The email address is already in use by another account."));
            return SignedIn(_accounts[email] = new FirebaseUser { UserId = email, password = password });
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (!_accounts.TryGetValue(email, out var user))
                return Task.FromException<FirebaseUser>(new Exception("There is no user record corresponding to this identifier."));
            if (user.password != password)
                return Task.FromException<FirebaseUser>(new Exception("The password is invalid."));
            return SignedIn(user);
        }

        /// <summary>Signs in the account of the Google token, making it on first use.</summary>
        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            if (credential.idToken == null || !credential.idToken.StartsWith(GoogleToken))
                return Task.FromException<FirebaseUser>(new Exception("The supplied auth credential is malformed."));
            var name = credential.idToken.Substring(GoogleToken.Length);
            if (!_accounts.TryGetValue(name, out var user)) _accounts[name] = user = new FirebaseUser { UserId = name, DisplayName = name };
            return SignedIn(user);
        }

        private Task<FirebaseUser> SignedIn(FirebaseUser user) => Task.FromResult(CurrentUser = user);
    }
}

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        private static FirebaseDatabase _instance;
        internal readonly JsonNode root;

        private FirebaseDatabase()
        {
            var file = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_JSON");
            root = string.IsNullOrEmpty(file) ? new JsonObject() : JsonNode.Parse(File.ReadAllText(file));
        }

        public static FirebaseDatabase DefaultInstance => _instance ??= new FirebaseDatabase();

        public DatabaseReference GetReference(string name) => new DatabaseReference(root, name);
    }

    public class DatabaseReference
    {
        private readonly JsonNode _parent;
        private readonly string _key;

        internal DatabaseReference(JsonNode parent, string key)
        {
            _parent = parent;
            _key = key;
        }

        private JsonNode Node => (_parent as JsonObject)?[_key];

        /// <summary>
        /// The path is taken as a single key here, while Firebase splits it at each slash.
        /// </summary>
        public DatabaseReference Child(string pathString) => new DatabaseReference(Node, pathString);

        /// <summary>Raised with the current snapshot when a handler is added.</summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            // The handler runs inside the subscription itself; Firebase raises it later, once the
            // data has loaded, and again on every change.
            add => value(this, new ValueChangedEventArgs { Snapshot = new DataSnapshot(Node) });
            remove { }
        }
    }

    public class DataSnapshot
    {
        private readonly JsonNode _node;
        internal DataSnapshot(JsonNode node) => _node = node;
        public long ChildrenCount => (_node as JsonObject)?.Count ?? 0;
        public DataSnapshot Child(string path) => new DataSnapshot((_node as JsonObject)?[path]);
        /// <summary>
        /// Gives a string or JSON text here; Firebase gives numbers as long or double, booleans as
        /// bool and objects as dictionaries.
        /// </summary>
        public object Value => _node is JsonValue value ? value.ToString() : _node?.ToJsonString();
    }

    public class DatabaseError
    {
        public string Message { get; internal set; }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public DataSnapshot Snapshot { get; internal set; }
        public DatabaseError DatabaseError { get; internal set; }
    }
}
