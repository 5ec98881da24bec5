// Stand-in for the Facebook account behind the Facebook SDK: the local user the stand-in logs in as,
// read from facebook.json in the output folder; tests may change FacebookSettings.Current in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Facebook
{
    public class FacebookFriend
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class FacebookSettings
    {
        static FacebookSettings current;

        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string AccessToken { get; set; }
        public DateTime Expires { get; set; }
        public bool CancelLogin { get; set; }
        public List<FacebookFriend> Friends { get; set; } = new List<FacebookFriend>();
        public List<FacebookFriend> InvitableFriends { get; set; } = new List<FacebookFriend>();

        public static string FilePath => Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.json");

        public static FacebookSettings Current
        {
            get { return current ?? (current = Load(FilePath)); }
            set { current = value; }
        }

        public static FacebookSettings Load(string path)
        {
            var options = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };
            return JsonSerializer.Deserialize<FacebookSettings>(File.ReadAllText(path), options);
        }
    }

    public class FacebookAppRequest
    {
        public string Id;
        public string Message;
        public string[] To;
        public string Data;
        public string Title;
    }

    public class FacebookShare
    {
        public string Id;
        public string Link;
        public string Title;
        public string Description;
        public string Picture;
    }
}
