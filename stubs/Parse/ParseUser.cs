// Stand-in for Parse.ParseUser, ParseFacebookUtils and the FetchAsync extension (Parse SDK): users are rows of
// the class "_User" in ParseStore; the signed-in user's session is kept in Parse.settings in the data folder.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseUser : ParseObject
    {
        public ParseUser() : base("_User")
        {
        }

        public string Username
        {
            get { return ContainsKey("username") ? this["username"] as string : null; }
            set { this["username"] = value; }
        }

        public string Email
        {
            get { return ContainsKey("email") ? this["email"] as string : null; }
            set { this["email"] = value; }
        }

        public string Password { internal get; set; }

        internal string SessionToken { get; set; }

        public bool IsAuthenticated => SessionToken != null && CurrentUser != null && CurrentUser.ObjectId == ObjectId;

        public static ParseUser CurrentUser => ParseStore.CurrentUser;

        public static ParseQuery<ParseUser> Query => new ParseQuery<ParseUser>("_User");

        public Task SignUpAsync(CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () =>
            {
                if (string.IsNullOrEmpty(Username))
                    throw new ParseException(ParseException.UsernameMissing, "Cannot sign up user with an empty name.");
                if (string.IsNullOrEmpty(Password))
                    throw new ParseException(ParseException.PasswordMissing, "Cannot sign up user with an empty password.");
                // Only the username is checked for a clash. A second account with an email already
                // in use is accepted here, whereas the Parse server refuses it.
                if (ParseStore.Rows("_User").Any(r => Equals(ParseStore.Value(r, "username"), Username)))
                    throw new ParseException(ParseException.UsernameTaken, "Account already exists for this username.");
                Save();
                var row = ParseStore.Find("_User", ObjectId);
                row["_password"] = Password;
                StartSession(this, row);
            });
        }

        public static Task<ParseUser> LogInAsync(string username, string password, CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () =>
            {
                var row = ParseStore.Rows("_User").FirstOrDefault(r => Equals(ParseStore.Value(r, "username"), username));
                object stored = null;
                if (row == null || !row.TryGetValue("_password", out stored) || !Equals(stored, password))
                    throw new ParseException(ParseException.ObjectNotFound, "Invalid username/password.");
                var user = (ParseUser)FromRow("_User", row);
                StartSession(user, row);
                return user;
            });
        }

        public static void LogOut()
        {
            ParseStore.CurrentUser = null;
        }

        internal static void StartSession(ParseUser user, Dictionary<string, object> row)
        {
            if (!row.ContainsKey("_session_token"))
            {
                row["_session_token"] = "r:" + ParseStore.NewId(32);
                ParseStore.Write();
            }
            user.SessionToken = (string)row["_session_token"];
            ParseStore.CurrentUser = user;
        }
    }

    public static class ParseFacebookUtils
    {
        // Finds the user whose authData holds this Facebook id, or signs up a new one; refuses a log-in with no id.
        public static Task<ParseUser> LogInAsync(string facebookId, string accessToken, DateTime expiration, CancellationToken cancellationToken)
        {
            return ParseStore.Run(cancellationToken, () =>
            {
                // The access token is stored but never checked with Facebook, as the Parse server
                // would do before signing the user in.
                if (string.IsNullOrEmpty(facebookId))
                    throw new ParseException(ParseException.ObjectNotFound, "Facebook auth is invalid for this user.");
                var row = ParseStore.Rows("_User").FirstOrDefault(r => FacebookId(r) == facebookId);
                var user = row == null ? new ParseUser { Username = ParseStore.NewId(25) } : (ParseUser)ParseObject.FromRow("_User", row);
                user["authData"] = new Dictionary<string, object> { { "facebook", new Dictionary<string, object> {
                    { "id", facebookId }, { "access_token", accessToken }, { "expiration_date", ParseStore.Iso(expiration.ToUniversalTime()) } } } };
                user.Save();
                ParseUser.StartSession(user, ParseStore.Find("_User", user.ObjectId));
                return user;
            });
        }

        static string FacebookId(Dictionary<string, object> row)
        {
            var authData = ParseStore.Value(row, "authData") as Dictionary<string, object>;
            object facebook;
            return authData != null && authData.TryGetValue("facebook", out facebook) ? ((Dictionary<string, object>)facebook)["id"] as string : null;
        }
    }

    public static class ParseExtensions
    {
        public static Task<T> FetchAsync<T>(this T obj, CancellationToken cancellationToken) where T : ParseObject
        {
            return ParseStore.Run(cancellationToken, () =>
            {
                obj.Fetch();
                return obj;
            });
        }
    }
}
