using UnityEngine;
using Soomla.Store;

/// <summary>
/// The Init scene's controller: takes what the other scripts read about the device from the engine,
/// starts the store on devices (the Facebook payments on the web player) and the start-up reports,
/// then opens the lobby.
/// </summary>
public class InitController : MonoBehaviour
{
    void Awake()
    {
        Global.IsWebPlayer = Application.isWebPlayer || Application.platform == RuntimePlatform.WebGLPlayer;
        Global.IsEditor = Application.isEditor;
        Global.IsFirstBoot = true;
        Global.SystemInfo.PersistentDataPath = Application.persistentDataPath;
        Global.SystemInfo.ApplationDataPath = Application.dataPath;
        Global.SystemInfo.StreamingAssetsPath = Application.streamingAssetsPath;
        Global.SystemInfo.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        Global.SystemInfo.Platform = Application.platform.ToString();
        Global.SystemInfo.DeviceName = SystemInfo.deviceName;
        Global.SystemInfo.deviceModel = SystemInfo.deviceModel;
        Global.SystemInfo.operatingSystem = SystemInfo.operatingSystem;
        Global.setScreenType();
    }

    void Start()
    {
        if (Global.IsWebPlayer)
        {
            FacebookIAPHandler.Instance.Initialize();
        }
        else
        {
            SoomlaStore.Initialize(new CyretecIAPAssets());
        }

        GAEventHelper.UploadDeviceSystemInfo();
        IPRestHelper.Instance.QueryIP();

        SceneManager.LoadScene(new Scene("Pre"));
    }
}
