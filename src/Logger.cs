/// <summary>
/// Logger.cs
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


/// <summary>
/// Log
/// </summary>
public class Logger : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first Logger to wake up. The static logging methods reach the on-screen
    /// queue, console input and token field through this field.
    /// </summary>
    public static Logger Instance;

    /// <summary>
    /// Caps both the number of queued entries Update turns into labels per frame and the number of
    /// labels kept in the on-screen table.
    /// </summary>
    private const int mMaxLogItemCount = 100;

    /// <summary>
    /// Gate for the on-screen log and the on-disk log. When it is false, OnLog skips the queue and
    /// the disk, and messages go only to the Unity console, plus the browser console on web.
    /// </summary>
    public bool OpenLog;

    public GameObject LoggerMain;
    public UILabel LogLabel;
    public UITable UITable;
    public GameObject LoggerPanel;
    public GameObject InputBg;
    public UILabel InputText;
    public UIInput UserAccessToken;
    public UISprite PlayAndPauseBtn;

    private FileHelper mFileHelper;
    protected FileHelper FileHelper
    {
        get
        {
            // mFileHelper is never assigned in this class, so each access returns a new
            // FileHelper.
            return mFileHelper ?? new FileHelper();
        }
    }

    private bool mIsFirstLogToDisk = true;
    /// <summary>
    /// Queue shared between OnLog, which may run off the main thread, and Update. Both touch it
    /// only inside lock(LogInfoList).
    /// </summary>
    private List<LogInfo> LogInfoList;
    /// <summary>
    /// Latched to true after the first successful check, so the platform and key test in
    /// ValidateEncryptionkey stops running once it passes.
    /// </summary>
    private bool mIsValidate = false;
    /// <summary>
    /// While paused, Update does nothing but OnLog keeps queuing, so entries pile up and are
    /// drained up to 100 per frame after resuming.
    /// </summary>
    private bool mIsPause = false;

    private void Awake()
    {
        if (Logger.Instance == null)
        {
            Logger.Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A second Logger destroys itself so Instance keeps pointing at the surviving,
            // scene-persistent one.
            Destroy(transform.gameObject);
        }

        LogInfoList = new List<LogInfo>();
    }

    private void Start()
    {
        LoggerMain.SetActive(false);
        InputBg.SetActive(false);
        // LogLabel is the template that Update clones for each entry. It is hidden so that only
        // its clones appear.
        LogLabel.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(mIsPause)
        {
            return;
        }

        if(!OpenLog)
        {
            return;
        }

        if (!mIsValidate)
        {
            // On non-editor, non-mobile platforms this passes only in a frame where all four keys
            // are held, so the log can stay hidden until then.
            if (!Logger.ValidateEncryptionkey())
            {
                return;
            }

            mIsValidate = true;
        }

        if (!LoggerMain.activeSelf)
        {
            LoggerMain.SetActive(true);
        }

        List<LogInfo> infoList = null;

        // Count is read outside the lock only as a cheap early check. The copy and the removal
        // happen together under the lock so no entry queued in between is lost.
        if (LogInfoList.Count > 0)
        {
            lock (LogInfoList)
            {
                infoList = new List<LogInfo>(LogInfoList);

                // Takes at most 100 of the oldest entries. For example, 250 queued entries are
                // shown over three frames as 100, 100 and 50.
                int itemCount = infoList.Count < mMaxLogItemCount ? infoList.Count : mMaxLogItemCount;
                infoList = infoList.GetRange(0, itemCount);

                LogInfoList.RemoveRange(0, itemCount);
            }
        }

        if (infoList != null && infoList.Any())
        {
            UILabel[] labelArray = this.UITable.gameObject.GetComponentsInChildren<UILabel>();
            // Destroys the oldest labels so that old plus new does not exceed 100. With 30 labels
            // and 80 new entries, 110 - 100 = 10 labels are removed. With 100 new entries and 100
            // labels, all 100 old ones are destroyed.
            if (labelArray != null && (infoList.Count + labelArray.Length) > mMaxLogItemCount)
            {
                GameObject[] logLabelArray = labelArray.Select(c => c.gameObject).ToArray<GameObject>();

                for (int i = 0; i < infoList.Count + logLabelArray.Length - mMaxLogItemCount; i++)
                {
                    // The loop count can exceed the number of existing labels when the batch alone
                    // is large. This check stops indexing past the array.
                    if (i < logLabelArray.Length)
                    {
                        // Destroyed at once rather than at frame end, so the Reposition call below
                        // lays out only the surviving labels.
                        GameObject.DestroyImmediate(logLabelArray[i], true);
                    }
                }
            }

            foreach (var logInfo in infoList)
            {
                UILabel logLabel = Instantiate(this.LogLabel);
                if (logLabel != null)
                {
                    // Assigning transform.parent keeps the world transform, which changes the
                    // local scale under the table's scale. The next lines reset it to 1 after
                    // parenting.
                    logLabel.transform.parent = this.UITable.transform;
                    logLabel.gameObject.SetActive(true);
                    logLabel.transform.localScale = new Vector3(1f, 1f, 1f);

                    logLabel.text = logInfo.Message.ToString();
                    // Colours for the label. Info is white, Verbose green, Warning yellow and
                    // Error red.
                    switch (logInfo.Type)
                    {
                        case LogType.Info:
                            logLabel.color = new Color32(255, 255, 255, 255);
                            break;
                        case LogType.Verbose:
                            logLabel.color = new Color32(0, 255, 0, 255);
                            break;
                        case LogType.Warning:
                            logLabel.color = new Color32(255, 255, 0, 255);
                            break;
                        case LogType.Error:
                            logLabel.color = new Color32(255, 0, 0, 255);
                            break;
                    }
                }
            }

            // Makes the NGUI table lay its children out again after labels were added or removed.
            this.UITable.Reposition();
        }
    }

    static bool ValidateEncryptionkey()
    {
        bool IsValid = false;

        // Returns true unconditionally on Android, iOS and the Windows and macOS editors.
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            IsValid = true;
        }
        else
        {
            // For Testers
            IsValid = Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.Space) && Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.G);
        }

        return IsValid;
    }

    public static void LogGACritical(string message)
    {
        // Sends a critical-severity error event, then logs as Error. The Unity console therefore
        // shows the message twice: once through Debug.Log here and once through Debug.LogError in
        // LogToUnity.
        GAHelper.NewErrorEvent(GA_Error.SeverityType.critical, message);
        Debug.Log(message);
        Logger.LogMessage(new LogInfo(message, LogType.Error));
    }

    /// <summary>
    /// Logs the info.
    /// </summary>
    /// <param name="message">Message.</param>
    public static void Log(object message)
    {
        Logger.LogMessage(new LogInfo(message, LogType.Info));
    }

    /// <summary>
    /// Logs the verbose.
    /// </summary>
    /// <param name="message">Message.</param>
    public static void LogVerbose(object message)
    {
        Logger.LogMessage(new LogInfo(message, LogType.Verbose));
    }

    /// <summary>
    /// Logs the warning.
    /// </summary>
    /// <param name="message">Message.</param>
    public static void LogWarning(object message)
    {
        Logger.LogMessage(new LogInfo(message, LogType.Warning));
    }

    /// <summary>
    /// Logs the error.
    /// </summary>
    /// <param name="message">Message.</param>
    public static void LogError(object message)
    {
        Logger.LogMessage(new LogInfo(message, LogType.Error));
    }


    /// <summary>
    /// Starts at true, so the first ShowLog call hides the panel.
    /// </summary>
    bool logStatus = true;
    public void ShowLog()
    {
        logStatus = !logStatus;
        LoggerPanel.SetActive(logStatus);
    }

    /// <summary>
    /// Removes every label shown in the table. It leaves LogInfoList alone, so entries still queued
    /// appear on the next Update.
    /// </summary>
    public void ClearLog()
    {
        UILabel[] labelArray = this.UITable.gameObject.GetComponentsInChildren<UILabel>();
        if (labelArray == null)
        {
            return;
        }

        IEnumerable<GameObject> logLabelList = labelArray.Select(c => c.gameObject);
        foreach (var logLabel in logLabelList)
        {
            GameObject.DestroyImmediate(logLabel, true);
        }

        this.UITable.Reposition();
    }

    public void PauseLog()
    {
        mIsPause = !mIsPause;
        // The button shows "Play" while paused and "Pause" while running.
        this.PlayAndPauseBtn.spriteName = mIsPause ? "Play" : "Pause";
    }

    public void OpenOrCloseConsole()
    {
        InputBg.SetActive(!InputBg.activeSelf);

        // Refreshes the access token field on every toggle, whether the console is opening or
        // closing.
        SetUserAccessToken(FacebookUserProfile.AccessToken);
    }
    
    public static string GetConsoleInput()
    {
        if (Instance == null)
        {
            return string.Empty;
        }

        return Instance.InputText.text;
    }

    /// <summary>
    /// A single static callback. SetOnTestButtonClickedCallback replaces any earlier one rather
    /// than adding to it.
    /// </summary>
    public static Action OnTestButtonClicked;

    public static void SetOnTestButtonClickedCallback(Action onClicked)
    {
        Logger.OnTestButtonClicked = onClicked;
    }

    public static void SetUserAccessToken(string accessToken)
    {
        if (Instance != null)
        {
            Instance.UserAccessToken.value = accessToken;
        }
    }

    /// <summary>
    /// UI entry point that forwards to the registered callback, if there is one.
    /// </summary>
    public void OnTestButtonClick()
    {
        if (Logger.OnTestButtonClicked != null)
        {
            Logger.OnTestButtonClicked();
        }
    }

    public class LogInfo
    {
        public LogType Type;
        public object Message;

        public LogInfo(object message, LogType type)
        {
            this.Message = message;
            this.Type = type;
        }
    }

    public enum LogType
    {
        Info,
        Verbose,
        Warning,
        Error
    }

    private static void LogMessage(LogInfo logInfo)
    {
        Logger.OnLog(logInfo);
    }

    /// <summary>
    /// Every message goes to the Unity console. It is queued for the screen and written to disk
    /// only when an instance exists with OpenLog set, and it goes to the browser console on web
    /// builds.
    /// </summary>
    private static void OnLog(LogInfo logInfo)
    {
        LogToUnity(logInfo);

        if (Logger.Instance != null && Logger.Instance.OpenLog)
        {
            // Guards the shared queue against Update draining it at the same time.
            lock (Instance.LogInfoList)
            {
                Logger.Instance.LogInfoList.Add(logInfo);
            }

            Logger.Instance.LogToLocalDisk(logInfo);
        }

        if (Global.IsWebPlayer)
        {
            Logger.LogToBrowserConsole(logInfo);
        }
    }

    private void LogToLocalDisk(LogInfo logInfo)
    {
        if (!Global.IsWebPlayer && this.OpenLog)
        {
            // One file per device, keyed by the device identifier. UploadAllLogsAsync builds the
            // same name to read it back.
            string logFileName = "KingBlingLog_" + Global.SystemInfo.DeviceUniqueIdentifier + ".txt";

            // The system-info header is written on the first disk write of this instance, and
            // again whenever the file has gone missing, for example after an upload deleted it.
            if (mIsFirstLogToDisk || !DataAccess.Exists(logFileName))
            {
                mIsFirstLogToDisk = false;

                // Five blank lines separate this session's header from earlier content when
                // appending to an existing file.
                if (DataAccess.Exists(logFileName))
                {
                    FileHelper.AppendText(logFileName, string.Empty);
                    FileHelper.AppendText(logFileName, string.Empty);
                    FileHelper.AppendText(logFileName, string.Empty);
                    FileHelper.AppendText(logFileName, string.Empty);
                    FileHelper.AppendText(logFileName, string.Empty);
                }

                FileHelper.AppendText(logFileName, "==========================================================");
                FileHelper.AppendText(logFileName, "Log start, User UUID: " + Global.Uuid);
                FileHelper.AppendText(logFileName, "==========================================================");
                FileHelper.AppendText(logFileName, string.Empty);
                FileHelper.AppendText(logFileName, "=========================SystemInfo=======================");
                FileHelper.AppendText(logFileName, "GAVersion: " + Global.Version.AppVersion);
                FileHelper.AppendText(logFileName, "Platform: " + Global.SystemInfo.Platform);
                FileHelper.AppendText(logFileName, "DeviceName: " + Global.SystemInfo.DeviceName);
                FileHelper.AppendText(logFileName, "DeviceUniqueIdentifier: " + Global.SystemInfo.DeviceUniqueIdentifier);
                FileHelper.AppendText(logFileName, "operatingSystem: " + Global.SystemInfo.operatingSystem);
                FileHelper.AppendText(logFileName, "PersistentDataPath: " + Global.SystemInfo.PersistentDataPath);
                FileHelper.AppendText(logFileName, "ApplationDataPath: " + Global.SystemInfo.ApplationDataPath);
                FileHelper.AppendText(logFileName, "StreamingAssetsPath: " + Global.SystemInfo.StreamingAssetsPath);
                FileHelper.AppendText(logFileName, "installMode: " + Global.SystemInfo.installMode);
                FileHelper.AppendText(logFileName, "sandboxType: " + Global.SystemInfo.sandboxType);
                FileHelper.AppendText(logFileName, "systemLanguage: " + Global.SystemInfo.systemLanguage);
                FileHelper.AppendText(logFileName, "unityVersion: " + Global.SystemInfo.unityVersion);
                FileHelper.AppendText(logFileName, "version: " + Global.SystemInfo.version);
                FileHelper.AppendText(logFileName, "deviceModel: " + Global.SystemInfo.deviceModel);
                FileHelper.AppendText(logFileName, "deviceType: " + Global.SystemInfo.deviceType);
                FileHelper.AppendText(logFileName, "graphicsDeviceID: " + Global.SystemInfo.graphicsDeviceID);
                FileHelper.AppendText(logFileName, "graphicsDeviceName: " + Global.SystemInfo.graphicsDeviceName);
                FileHelper.AppendText(logFileName, "graphicsDeviceType: " + Global.SystemInfo.graphicsDeviceType);
                FileHelper.AppendText(logFileName, "graphicsDeviceVendor: " + Global.SystemInfo.graphicsDeviceVendor);
                FileHelper.AppendText(logFileName, "graphicsDeviceVendorID: " + Global.SystemInfo.graphicsDeviceVendorID);
                FileHelper.AppendText(logFileName, "graphicsDeviceVersion: " + Global.SystemInfo.graphicsDeviceVersion);
                FileHelper.AppendText(logFileName, "graphicsMemorySize: " + Global.SystemInfo.graphicsMemorySize);
                FileHelper.AppendText(logFileName, "graphicsMultiThreaded: " + Global.SystemInfo.graphicsMultiThreaded);
                FileHelper.AppendText(logFileName, "graphicsShaderLevel: " + Global.SystemInfo.graphicsShaderLevel);
                FileHelper.AppendText(logFileName, "maxTextureSize: " + Global.SystemInfo.maxTextureSize);
                FileHelper.AppendText(logFileName, "npotSupport: " + Global.SystemInfo.npotSupport);
                FileHelper.AppendText(logFileName, "processorType: " + Global.SystemInfo.processorType);
                FileHelper.AppendText(logFileName, "processorCount: " + Global.SystemInfo.processorCount);
                FileHelper.AppendText(logFileName, "supportedRenderTargetCount: " + Global.SystemInfo.supportedRenderTargetCount);
                FileHelper.AppendText(logFileName, "supports3DTextures: " + Global.SystemInfo.supports3DTextures);
                FileHelper.AppendText(logFileName, "supportsAccelerometer: " + Global.SystemInfo.supportsAccelerometer);
                FileHelper.AppendText(logFileName, "supportsComputeShaders: " + Global.SystemInfo.supportsComputeShaders);
                FileHelper.AppendText(logFileName, "supportsGyroscope: " + Global.SystemInfo.supportsGyroscope);
                FileHelper.AppendText(logFileName, "supportsImageEffects: " + Global.SystemInfo.supportsImageEffects);
                FileHelper.AppendText(logFileName, "supportsInstancing: " + Global.SystemInfo.supportsInstancing);
                FileHelper.AppendText(logFileName, "supportsLocationService: " + Global.SystemInfo.supportsLocationService);
                FileHelper.AppendText(logFileName, "supportsRenderTextures: " + Global.SystemInfo.supportsRenderTextures);
                FileHelper.AppendText(logFileName, "supportsRenderToCubemap: " + Global.SystemInfo.supportsRenderToCubemap);
                FileHelper.AppendText(logFileName, "supportsShadows: " + Global.SystemInfo.supportsShadows);
                FileHelper.AppendText(logFileName, "supportsSparseTextures: " + Global.SystemInfo.supportsSparseTextures);
                FileHelper.AppendText(logFileName, "supportsStencil: " + Global.SystemInfo.supportsStencil);
                FileHelper.AppendText(logFileName, "supportsVibration: " + Global.SystemInfo.supportsVibration);
                FileHelper.AppendText(logFileName, "systemMemorySize: " + Global.SystemInfo.systemMemorySize);
                FileHelper.AppendText(logFileName, "SupportsTextureFormat.DXT1Crunched: " + Global.SystemInfo.SupportsTextureFormat.DXT1Crunched);
                FileHelper.AppendText(logFileName, "SupportsTextureFormat.DXT5Crunched: " + Global.SystemInfo.SupportsTextureFormat.DXT5Crunched);
                FileHelper.AppendText(logFileName, "SupportsTextureFormat.RGBA4444: " + Global.SystemInfo.SupportsTextureFormat.RGBA4444);
                FileHelper.AppendText(logFileName, "=========================SystemInfo=======================");
                FileHelper.AppendText(logFileName, string.Empty);
                FileHelper.AppendText(logFileName, string.Empty);
            }

            // A UTC ISO 8601 timestamp with milliseconds, followed by " --- " as a separator.
            string timestamp = DateTime.UtcNow.ToString(@"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'") + " --- ";
            // Pads the type label to a fixed width of nine characters. "Info" gets four spaces
            // ("Info:    "), "Error" three, and "Warning" and "Verbose" one, so messages line up
            // in a column.
            int extra = 8 - logInfo.Type.ToString().Length;
            string messageType = logInfo.Type + ":";
            for (int i = 0; i < extra; i++)
            {
                messageType += " ";
            }

            FileHelper.AppendText(logFileName, timestamp + messageType + logInfo.Message);
        }
    }

    public static MyTask<bool> UploadAllLogsAsync()
    {
        var taskSource = new MyTaskCompletionSource<bool>();

        string logFileName = "KingBlingLog_" + Global.SystemInfo.DeviceUniqueIdentifier + ".txt";
        string logStr = DataAccess.Read(logFileName);

        // An empty or missing file completes the task with true straight away, without uploading.
        if (!String.IsNullOrEmpty(logStr))
        {
            var data = UTF8Encoding.UTF8.GetBytes(logStr);

            ParseHelper.UploadLogAsync(logFileName, data).ContinueWith(t =>
            {
                // On a successful upload, the result is set to true and then the local file is
                // deleted, so later writes start a new file with a fresh header.
                if (t.IsCompleted && !t.IsCanceled && !t.IsFaulted && t.Result)
                {
                    taskSource.SetResult(true);

                    DataAccess.Delete(logFileName);
                }
                else
                {
                    // The retry reuses the same byte array, so entries written after the read are
                    // not included in this upload.
                    t.Retry(() => ParseHelper.UploadLogAsync(logFileName, data));
                }
            });
        }
        else
        {
            taskSource.SetResult(true);
        }

        return taskSource.Task;
    }

    private static void LogToUnity(LogInfo logInfo)
    {
        switch (logInfo.Type)
        {
            case LogType.Error:
                Debug.LogError(logInfo.Message);
                break;
            case LogType.Warning:
                Debug.LogWarning(logInfo.Message);
                break;
            case LogType.Info:
            // Info, Verbose and any other value all go to Debug.Log.
            case LogType.Verbose:
            default:
                Debug.Log(logInfo.Message);
                break;
        }
    }

    private static void LogToBrowserConsole(LogInfo logInfo)
    {
        string message = string.Empty;
        string style = string.Empty;

        switch (logInfo.Type)
        {
            case LogType.Error:
                // The browser console applies the CSS in the second console.log argument to the
                // text after the "%c" marker.
                message = "%c" + logInfo.Message.ToString();
                style = "color: red; font-size: large";
                break;
            case LogType.Warning:
                message = "%c" + logInfo.Message.ToString();
                style = "color: yellow; font-size: large";
                break;
            case LogType.Verbose:
                message = "%c" + logInfo.Message.ToString();
                style = "color: green";
                break;
            case LogType.Info:
                message = "%c" + logInfo.Message.ToString();
                style = "color: blue";
                break;
            default:
                message = "%c" + logInfo.Message.ToString();
                style = "color: blue";
                break;
        }

        // Calls console.log in the hosting page with the marked message and its style string.
        Application.ExternalCall("console.log", message, style);
    }
}
