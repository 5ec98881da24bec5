/*
 * Copies the serialized app version and asset bundle version for the running platform into
 * Global.Version when the object wakes, and keeps the object alive across scene loads. The two web
 * player platforms share one pair of fields, and the two editor platforms share another.
 */
using UnityEngine;

public class Version : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a later Awake on another instance overwrites it.
    /// </summary>
    public static Version Instance;

    [SerializeField]
    public bool IsTestBuild;
    [SerializeField]
    private string AndroidAppVersion = string.Empty;
    [SerializeField]
    private int AndroidAssetBundleVersion = 1;
    [SerializeField]
    private string IOSAppVersion = string.Empty;
    [SerializeField]
    private int IOSAssetBundleVersion = 1;
    [SerializeField]
    private string WebGLAppVersion = string.Empty;
    [SerializeField]
    private int WebGLAssetBundleVersion = 1;
    [SerializeField]
    private string WebPlayerAppVersion = string.Empty;
    [SerializeField]
    private int WebPlayerAssetBundleVersion = 1;
    [SerializeField]
    private string EditorAppVersion = string.Empty;
    [SerializeField]
    private int EditorAssetBundleVersion = 1;

    /// <summary>
    /// Code that reads Global.Version, such as VersionManager's comparisons, sees these values only
    /// after this Awake has run.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Global.Version.AppVersion = AndroidAppVersion;
                Global.Version.AssetBundleVersion = AndroidAssetBundleVersion;
                break;
            case RuntimePlatform.IPhonePlayer:
                Global.Version.AppVersion = IOSAppVersion;
                Global.Version.AssetBundleVersion = IOSAssetBundleVersion;
                break;
            case RuntimePlatform.WebGLPlayer:
                Global.Version.AppVersion = WebGLAppVersion;
                Global.Version.AssetBundleVersion = WebGLAssetBundleVersion;
                break;
            case RuntimePlatform.WindowsWebPlayer:
            case RuntimePlatform.OSXWebPlayer:
                Global.Version.AppVersion = WebPlayerAppVersion;
                Global.Version.AssetBundleVersion = WebPlayerAssetBundleVersion;
                break;
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                Global.Version.AppVersion = EditorAppVersion;
                Global.Version.AssetBundleVersion = EditorAssetBundleVersion;
                break;

            // On any other platform, such as a desktop player, Global.Version is left as it was.
            default: break;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
