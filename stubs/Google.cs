// Plain stand-in for Google Sign-In (Google): no account picker is shown. SignIn completes with the
// account named by GOOGLE_SIGNIN_ACCOUNT, and is canceled when it is unset, as when the user closes
// the picker. Not Google's code.
using System;
using System.Threading;
using System.Threading.Tasks;
using Firebase.Auth;

namespace Google
{
    public class GoogleSignInConfiguration
    {
        public string WebClientId { get; set; }
        public bool RequestIdToken { get; set; }
        public bool UseGameSignIn { get; set; }
    }

    public class GoogleSignInUser
    {
        public string DisplayName { get; internal set; }
        public string IdToken { get; internal set; }
    }

    public class GoogleSignIn
    {
        public class SignInException : Exception
        {
            public string Status { get; }
        }

        public static GoogleSignInConfiguration Configuration { get; set; }
        public static GoogleSignIn DefaultInstance { get; } = new GoogleSignIn();

        public Task<GoogleSignInUser> SignIn()
        {
            var account = Environment.GetEnvironmentVariable("GOOGLE_SIGNIN_ACCOUNT");
            if (string.IsNullOrEmpty(account)) return Task.FromCanceled<GoogleSignInUser>(new CancellationToken(true));
            return Task.FromResult(new GoogleSignInUser
            {
                DisplayName = account,
                IdToken = Configuration != null && Configuration.RequestIdToken ? FirebaseAuth.GoogleToken + account : null
            });
        }
    }
}
