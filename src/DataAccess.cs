/// <summary>
/// Reads and writes the game's named files: FileHelper on devices, CookieHelper in the web player.
/// </summary>
public static class DataAccess
{
    private static IDataAccess Instance
    {
        get { return Global.IsWebPlayer ? new CookieHelper() : new FileHelper(); }
    }

    public static string Read(string name)
    {
        return Instance.Read(name);
    }

    public static void Write(string name, string content)
    {
        Instance.Write(name, content);
    }

    public static void Delete(string name)
    {
        Instance.Delete(name);
    }

    public static bool Exists(string name)
    {
        return Instance.Exists(name);
    }
}
