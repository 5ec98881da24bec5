/*
 * Implements IDataAccess without storing anything: Read returns string.Empty, Exists returns
 * false, and both Write overloads and Delete do nothing.
 */
using UnityEngine;


public class CookieHelper : IDataAccess
{
    public CookieHelper()
    {
    }

    #region IDataAccess implementation

    public string Read (string name)
    {
        return string.Empty;
    }

    public void Write (string name, string context)
    {
    }

    public void Write (string path, string name, string context)
    {
    }

    public void Delete (string name)
    {
    }

    public bool Exists (string name)
    {
        return false;
    }

    #endregion


}
