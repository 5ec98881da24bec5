/*
 * Reads, writes, deletes, appends to and lists text files under
 * Global.SystemInfo.PersistentDataPath. Read and both Write overloads join path and name with
 * "//", while the other methods use "/". Write replaces a file's whole content, whereas AppendText
 * adds a line under a shared lock.
 */
using System;
using System.IO;
using System.Linq;

/// <summary>
/// File helper.
/// 
/// You can use this class to read/write file that is name, context.
/// </summary>
public class FileHelper : IDataAccess
{
	/// <summary>
	/// Static, so all instances share this one lock, but only AppendText takes it.
	/// </summary>
	private static object mLock = new object();

    public FileHelper()
	{
	}

	#region	Public


	/// <summary>
	/// Read the specified file by name.
	/// </summary>
	/// <param name="fileName">File name.</param>
	public string Read(string fileName)
	{
		StreamReader reader = null;

		try
		{
			reader = File.OpenText(Global.SystemInfo.PersistentDataPath + "//" + fileName);
		}
		catch (Exception){
			// A failure to open the file, such as a missing file, returns null; a failure while
			// reading is not caught here.
			return null;
		}

		string context = reader.ReadToEnd();

		reader.Close();
		reader.Dispose();

		return context;
	}

	/// <summary>
	/// Write the specified file by name.
	/// </summary>
	/// <param name="fileName">File name.</param>
	/// <param name="context">Context.</param>
	public void Write(string fileName,string context)
	{
		Write(Global.SystemInfo.PersistentDataPath, fileName, context);
	}

    public void Write(string path, string name, string context)
    {
        StreamWriter stream;

        FileInfo file = new FileInfo(path + "//" + name);

        if (!file.Exists)
        {
            stream = file.CreateText();

        }
        else
        {
            // Deleting and then recreating replaces the old content entirely instead of merging
            // with it.
            file.Delete();
            stream = file.CreateText();

        }

        // WriteLine adds a line terminator, so Read later returns the content with a trailing
        // newline.
        stream.WriteLine(context);

        stream.Close();
        stream.Dispose();
    }

	public void Delete(string name) {
		string path = Global.SystemInfo.PersistentDataPath + "/" + name;
		if (File.Exists(path)) {
			File.Delete(path);
		}
	}

	public bool Exists(string name) {
        string path = Global.SystemInfo.PersistentDataPath + "/" + name;
		return File.Exists(path);
	}

	public void AppendText(string name, string context) {
		string path = Global.SystemInfo.PersistentDataPath + "/" + name;

		lock(mLock){
			StreamWriter sw = File.AppendText(path);
			sw.WriteLine(context);
			sw.Close();
		}
	}

	public string[] GetFileNames(string searchPattern){
		string[] files = Directory.GetFiles(Global.SystemInfo.PersistentDataPath, searchPattern);
		if(files != null && files.Any())
		{
			for(int i=0; i<files.Length;i++)
			{
				if(string.IsNullOrEmpty(files[i]))
					continue;

				try
				{
					// Takes whichever separator comes last so both kinds work; for "a/b\c.txt" the
					// backslash is at index 3 and the slash at 1, so 3 + 1 = 4 gives "c.txt".
					var startIndex = Math.Max(files[i].LastIndexOf("\\", StringComparison.Ordinal), files[i].LastIndexOf("/", StringComparison.Ordinal)) + 1;
					files[i] = files[i].Substring(startIndex, files[i].Length - startIndex);
				}
					catch(Exception){}
			}

			files = files.Where(p => !string.IsNullOrEmpty(p)).ToArray();
		}
		return files;
	}

	#endregion
}
