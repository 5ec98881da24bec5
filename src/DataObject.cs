/*
 * Holds one back-end record as a string-keyed dictionary plus typed metadata. Every write,
 * including those made by the copying constructor, goes through the indexer. The indexer moves the
 * three reserved keys into properties and stores all other keys in mData. Enumeration, ContainsKey
 * and the indexer's getter see only mData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// An untyped back-end row. The "objectId", "createdAt" and "updatedAt" keys go to ObjectId, CreatedAt and
/// UpdatedAt and are not among the row's key/value pairs.
/// </summary>
public class DataObject : IEnumerable<KeyValuePair<string, object>>
{
    private Dictionary<string, object> mData = new Dictionary<string, object>();

    public string ClassName { get; private set; }
    public string ObjectId { get; set; }
    public DateTime? CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }

    public DataObject(string className)
    {
        ClassName = className;
    }

    public DataObject(string className, Dictionary<string, object> data)
        : this(className)
    {
        foreach (var pair in data)
        {
            this[pair.Key] = pair.Value;
        }
    }

    public object this[string key]
    {
        // A missing key throws KeyNotFoundException, and that includes objectId, createdAt and
        // updatedAt, which never reach mData; check ContainsKey first.
        get { return mData[key]; }
        set
        {
            switch (key)
            {
                case "objectId":
                    // Any non-null value is stored as its ToString text, so the number 42 becomes
                    // "42".
                    ObjectId = value == null ? null : value.ToString();
                    break;
                case "createdAt":
                    CreatedAt = ToDateTime(value);
                    break;
                case "updatedAt":
                    UpdatedAt = ToDateTime(value);
                    break;
                default:
                    mData[key] = value;
                    break;
            }
        }
    }

    public bool ContainsKey(string key)
    {
        return mData.ContainsKey(key);
    }

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
        return mData.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private static DateTime? ToDateTime(object value)
    {
        if (value is DateTime)
        {
            return (DateTime)value;
        }

        // A value that is not a DateTime is parsed from its text with the current culture, so null
        // or "not a date" yields null rather than throwing.
        DateTime dateTime;
        if (value != null && DateTime.TryParse(value.ToString(), out dateTime))
        {
            return dateTime;
        }
        return null;
    }
}
