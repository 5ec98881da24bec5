using UnityEngine;

/// <summary>
/// Sits on an asset bundle's main prefab and lists the prefab names the bundle holds.
/// </summary>
public class AssetBundleInfo : MonoBehaviour
{
    public string[] ResourcesName;
}
