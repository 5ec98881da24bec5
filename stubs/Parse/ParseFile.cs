// Stand-in for Parse.ParseFile (Parse SDK): saved with the object that holds it, its bytes kept in the data
// folder under ParseFiles/, and its Url a file:// address of them.
using System;
using System.IO;
using UnityEngine;

namespace Parse
{
    public class ParseFile
    {
        readonly byte[] data;

        public ParseFile(string name, byte[] data, string mimeType = null)
        {
            Name = name;
            this.data = data;
        }

        internal ParseFile(string name, Uri url)
        {
            Name = name;
            Url = url;
        }

        internal string Name { get; private set; }

        public Uri Url { get; private set; }

        internal void Save()
        {
            if (Url != null)
                return;
            var folder = Path.Combine(Application.persistentDataPath, "ParseFiles");
            Directory.CreateDirectory(folder);
            Name = Guid.NewGuid().ToString("N") + "-" + Name;
            var path = Path.Combine(folder, Name);
            File.WriteAllBytes(path, data);
            Url = new Uri(path);
        }
    }
}
