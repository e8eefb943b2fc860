/*
 * Signs a player in to Firebase Auth with email and password or with a Google account, and can
 * also create email accounts. Each Firebase or Google call returns at once. The outcome is handled
 * in ContinueWith callbacks, which log it and overwrite _error with a status string. A successful
 * email or Google-to-Firebase sign-in then calls DatabaseManager.InitDatabase. OnSignIn is a
 * separate Google-only path that only logs its result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Auth;
using Google;
using UnityEngine;
using Zenject;

public class AuthManager
    {
        /// <summary>
        /// Zenject fills this by field injection after the constructor runs, so it must not be used
        /// during construction.
        /// </summary>
        [Inject]
        private DatabaseManager _databaseManager;

        private FirebaseAuth _auth;
        private string _username;
        private string _passoword;

        /// <summary>
        /// Holds the latest status text, failure or success. It is overwritten from inside task
        /// continuations, not when the public methods return.
        /// </summary>
        private string _error;

        /// <summary>
        /// Only OnSignIn uses these two fields. GoogleSign builds its own configuration inline.
        /// </summary>
        GoogleSignInConfiguration configuration;
        public string webClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com";
        
        /// <summary>
        /// Stores the default credentials that the parameterless Login passes on.
        /// </summary>
        public AuthManager()
        {
            _auth = FirebaseAuth.DefaultInstance;

            _username = "test.player@mail.example";
            _passoword = "YOUR_PASSWORD";
        }

        /// <summary>
        /// Without arguments, sign-up goes through Google sign-in rather than creating an email
        /// account.
        /// </summary>
        public void SignUp()
        {
            GoogleSign();
        }

        public void SignUp(string username, string password)
        {
            // A null or empty argument returns silently and leaves _error as it was.
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {                
                return;
            }

            _auth.CreateUserWithEmailAndPasswordAsync(username, password).ContinueWith(task => {
                // A cancelled task and a faulted task are treated alike. Both keep the exception
                // text and skip the success branch.
                if (task.IsCanceled || task.IsFaulted) {
                    Debug.LogError("CreateUser Error:" + task.Exception);
                    
                    _error = "CreateUser Error:" + task.Exception;
                    return;
                }

                FirebaseUser newUser = task.Result;
                Debug.LogFormat("Firebase user created successfully:D {0} ({1})",
                    newUser.DisplayName, newUser.UserId);

                _error = "User Created: " + newUser.DisplayName;
            });
        }

        public void Login()
        {
            Login(_username, _passoword);
        }

        /// <summary>
        /// Unlike SignUp, the arguments are not checked here and go straight to Firebase.
        /// </summary>
        public void Login(string username, string password)
        {
            _auth.SignInWithEmailAndPasswordAsync(username, password).ContinueWith(task => {
                if (task.IsCanceled) {
                    Debug.LogError("CreateUser Error:" + task.Exception);
                    _error = "CreateUser Error:" + task.Exception;
                    return;
                }
                if (task.IsFaulted) {
                    Debug.LogError("SignIn Error: " + task.Exception);
                    // _error changes only when the fault carries inner exceptions. Otherwise it
                    // keeps its previous value.
                    if (task.Exception.InnerExceptions.Count > 0) {
                        _error = "Sign In: " + task.Exception;
                    }
                    return;
                }

                FirebaseUser newUser = task.Result;
                Debug.LogFormat("Firebase user signed in successfully:D {0} ({1})",
                    newUser.DisplayName, newUser.UserId);
                
                _error = "User Signed: " + newUser.DisplayName;

                // The database is set up only after a successful sign-in, inside the continuation.
                _databaseManager.InitDatabase();

            });
        }

        /// <summary>
        /// Works in two stages. Google sign-in produces an ID token, which GoogleAuthProvider turns
        /// into a Firebase credential (with a null access token). SignInWithCredentialAsync then
        /// signs that credential in. signInCompleted mirrors the outcome of the Firebase stage.
        /// </summary>
        public void GoogleSign()
        {
            // This assigns the global GoogleSignIn configuration and replaces any configuration
            // set earlier by OnSignIn.
            GoogleSignIn.Configuration = new GoogleSignInConfiguration {
                RequestIdToken = true,
                // Copy this value from the google-service.json file.
                WebClientId = "YOUR_WEB_CLIENT_ID.apps.googleusercontent.com"
            };

            var signInTask = GoogleSignIn.DefaultInstance.SignIn();

            var signInCompleted = new TaskCompletionSource<FirebaseUser>();
            signInTask.ContinueWith(task => {
                if (task.IsCanceled) {
                    signInCompleted.SetCanceled();
                } else if (task.IsFaulted) {
                    // The loop casts each inner exception to SignInException, so it expects only
                    // that type.
                    foreach (GoogleSignIn.SignInException error in task.Exception.InnerExceptions)
                    {
                        Debug.Log("Task Error: [ErrorStatus]" + error.Status + " / [Message]" +  error.Message);
                    }
                } else {

                    // The ID token is present only because RequestIdToken was set to true above.
                    Credential credential = GoogleAuthProvider.GetCredential(task.Result.IdToken, null);

                    _auth.SignInWithCredentialAsync(credential).ContinueWith(authTask => {
                        if (authTask.IsCanceled)
                        {
                            signInCompleted.SetCanceled();
                        }
                        else if (authTask.IsFaulted)
                        {
                            signInCompleted.SetException(authTask.Exception);
                            Debug.Log("Google Sign-In Error: " + authTask.Exception);
                        }
                        else
                        {    
                            signInCompleted.SetResult(authTask.Result);
                            Debug.Log("Google Sign-In: " + authTask.Result.DisplayName);
                            _databaseManager.InitDatabase();
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Configures Google sign-in from webClientId with game sign-in off. It passes the result
        /// to OnAuthenticationFinished, which logs it and never signs in to Firebase.
        /// </summary>
        public void OnSignIn()
        {
            configuration = new GoogleSignInConfiguration
            {
                WebClientId = webClientId,
                RequestIdToken = true
            };

            GoogleSignIn.Configuration = configuration;
            GoogleSignIn.Configuration.UseGameSignIn = false;
            GoogleSignIn.Configuration.RequestIdToken = true;

            Debug.Log("Calling SignIn");

            GoogleSignIn.DefaultInstance.SignIn().ContinueWith(OnAuthenticationFinished);
        }

        /// <summary>
        /// Checks for a fault before a cancellation. For a fault, only the first inner exception is
        /// reported, cast to SignInException.
        /// </summary>
        internal void OnAuthenticationFinished(Task<GoogleSignInUser> task)
        {
            if (task.IsFaulted)
            {
                using (IEnumerator<Exception> enumerator = task.Exception.InnerExceptions.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        GoogleSignIn.SignInException error = (GoogleSignIn.SignInException)enumerator.Current;
                        Debug.Log("Got Error: " + error.Status + " -> " + error.Message);
                    }
                    else
                    {
                        Debug.Log("Got Unexpected Exception?!?" + task.Exception);
                    }
                }
            }

            else if (task.IsCanceled)
            {
                Debug.Log("Canceled");

            }
            else
            {
                Debug.Log("Welcome: " + task.Result.DisplayName + "!");
            }
        }
    }
