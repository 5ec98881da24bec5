/*
 * Records timing telemetry as JSON on a remote REST service through one persistent instance. Start
 * creates a scene-loading record keyed by Global.Uuid and an asset-bundle record keyed by a
 * per-instance GUID. Update then watches SceneManager and writes end, duration and start fields
 * each time the "Loading" scene is entered or left. Every write goes through UpdateRestRecord,
 * which starts a coroutine that waits for the previous request, adds identity and version fields,
 * and sends the body built by NewRestRequest.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using LitJson;

public class RestHelper : MonoBehaviour {

	public static RestHelper Instance;

	/// <summary>
	/// Set while a request is in flight, so queued coroutines wait a frame at a time and requests
	/// go out one after another.
	/// </summary>
	private bool isPreviousRequestInProgressing;

	private Scene mCurrentRecordScene;
	private DateTime mCurrentSceneStartTime;
	/// <summary>
	/// Next suffix number for each field name, used by AddSuffix; it is created in Start, so
	/// AddSuffix must not run before Start.
	/// </summary>
	private Dictionary<string, int> mSceneLoadingRecordUpdatedList;

	private string AssetBundleRecordUuid;

	private string mSceneLoadingPostUrl = "https://records.example/api/document/sceneloading";
	private string mSceneLoadingPutUrl = "https://records.example/api/plugin/app.sceneloading";

	private string mAssetBundlePostUrl = "https://records.example/api/document/downloadassets";
	private string mAssetBundlePutUrl = "https://records.example/api/plugin/app.download";

	void Awake() {
		// static and singleton
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy (transform.gameObject);
		}
		AssetBundleRecordUuid = System.Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Both initial records pass through CreateRestRecord, and tracking begins with the scene that
	/// is current at start-up.
	/// </summary>
	void Start() {
		mSceneLoadingRecordUpdatedList = new Dictionary<string, int>();
		Dictionary<string, object> record = new Dictionary<string, object>();
		record.Add("Init_StartAt", GetUtcTime());
		record.Add("SceneLoadingRecordUuid", Global.Uuid);
		record.Add("IsParseLogined", false);
		CreateRestRecord(Global.Uuid, mSceneLoadingPutUrl, record);

		record = new Dictionary<string, object>();
		record.Add("AssetBundleRecordUuid", AssetBundleRecordUuid);
		CreateRestRecord(AssetBundleRecordUuid, mAssetBundlePutUrl, record);
		mCurrentRecordScene = SceneManager.CurrentScene;
		mCurrentSceneStartTime = DateTime.Now;
	}

	void Update() {
		try {
			if (mCurrentRecordScene != null) {
				
				if (!mCurrentRecordScene.SceneName.Equals(SceneManager.CurrentScene.SceneName)) {
					Dictionary<string, object> newData = new Dictionary<string, object>();
					// Entering Loading closes the scene just left and opens a transition field,
					// e.g. leaving "Menu" for target "Game" writes "Menu_EndAt_1",
					// "Menu_SpentTime_1" and "Menu_Game_StartAt_1".
					if (SceneManager.CurrentScene.SceneName.Equals("Loading")) {
						string sceneName = mCurrentRecordScene.SceneName;
						newData.Add(AddSuffix(sceneName + "_EndAt"), GetUtcTime());
						newData.Add(AddSuffix(sceneName + "_SpentTime"), (DateTime.Now - mCurrentSceneStartTime).TotalSeconds);
						sceneName = mCurrentRecordScene.SceneName + "_" + SceneManager.TargetScene.SceneName;
						newData.Add(AddSuffix(sceneName + "_StartAt"), GetUtcTime());
						UpdateRestRecord(Global.Uuid, mSceneLoadingPutUrl, newData, null);
					} else if (mCurrentRecordScene.SceneName.Equals("Loading")) {
						string sceneName = SceneManager.PreviousScene.SceneName + "_" + SceneManager.TargetScene.SceneName;
						newData.Add(AddSuffix(sceneName + "_EndAt"), GetUtcTime());
						newData.Add(AddSuffix(sceneName + "_SpentTime"), (DateTime.Now - mCurrentSceneStartTime).TotalSeconds);
						sceneName = SceneManager.CurrentScene.SceneName;
						newData.Add(AddSuffix(sceneName + "_StartAt"), GetUtcTime());
						UpdateRestRecord(Global.Uuid, mSceneLoadingPutUrl, newData, null);
					}
					mCurrentRecordScene = SceneManager.CurrentScene;
					mCurrentSceneStartTime = DateTime.Now;
				}
			}
		} catch(Exception) {
			Logger.LogWarning("Exception when updating scene loading...");
		}

	}

	/// <summary>
	/// Appends "_n", with n starting at 1 for each name: with increase, "Menu_EndAt" gives
	/// "Menu_EndAt_1" and then "Menu_EndAt_2"; without it, the same n is returned again.
	/// </summary>
	private string AddSuffix(string keyName, bool increase=true) {
		int fieldIndex = 1;
		if (mSceneLoadingRecordUpdatedList.ContainsKey(keyName)) {
			fieldIndex = mSceneLoadingRecordUpdatedList[keyName];
		} else {
			mSceneLoadingRecordUpdatedList.Add(keyName, fieldIndex);
		}
		string result = keyName + "_" + fieldIndex;
		if (increase) {
			mSceneLoadingRecordUpdatedList[keyName] = fieldIndex + 1;
		}
		return result;
	}

	/// <summary>
	/// Every 30 seconds writes a provisional end time and duration. With increase false, AddSuffix
	/// yields the same names the next transition in Update fills, so that write overwrites these
	/// values. In the web player, Loading also gets the stream progress, scaled from 0–1 to an
	/// integer 0–100.
	/// </summary>
	private IEnumerator UpdateSceneLoadingEndRecordTask() {
		while (true) {
			yield return new WaitForSeconds(30);
			bool isLoadingScene = mCurrentRecordScene.SceneName.Equals("Loading");
			string sceneName = isLoadingScene ? SceneManager.PreviousScene.SceneName + "_" + SceneManager.TargetScene.SceneName
				: mCurrentRecordScene.SceneName;
			Dictionary<string, object> updateData = new Dictionary<string, object>();
			updateData.Add(AddSuffix(sceneName + "_EndAt", false), GetUtcTime());
			updateData.Add(AddSuffix(sceneName + "_SpentTime", false), (DateTime.Now - mCurrentSceneStartTime).TotalSeconds);
			if (isLoadingScene && Global.IsWebPlayer) {
				float progress = Application.GetStreamProgressForLevel(SceneManager.TargetScene.SceneName) * 100;
				updateData.Add(sceneName + "_Progress", (int)progress);
			}

			UpdateRestRecord(Global.Uuid, mSceneLoadingPutUrl, updateData, null);
		}
	}

	IEnumerator UpdateRestRecordEnumerator(string id, string url, Dictionary<string, object> data, System.Action<bool> onUpdated) {
		while(isPreviousRequestInProgressing) {
			yield return null;
		}
		isPreviousRequestInProgressing = true;
		// Copies the caller's data so it is left unchanged; Add throws if data already holds a key
		// added here, such as "id".
		Dictionary<string, object> dataDictionary = new Dictionary<string, object>(data);
		dataDictionary.Add("id", id);
		dataDictionary.Add("fbname", FacebookUserProfile.UserFullName ?? string.Empty);
		dataDictionary.Add("fbid", FacebookUserProfile.ID ?? string.Empty);
		dataDictionary.Add("device_id", Global.SystemInfo.DeviceUniqueIdentifier);
		if (User.IsLogined) {
			dataDictionary.Add("ParseUserName", LocalUserAccount.GetInstance().username ?? string.Empty);
			// A caller-set IsParseLogined, as in Start, is kept.
			if(!string.IsNullOrEmpty(LocalUserAccount.GetInstance().username) && !dataDictionary.ContainsKey("IsParseLogined")) {
				dataDictionary.Add("IsParseLogined", true);
			}
		}
		if (!string.IsNullOrEmpty(Global.Version.AppVersion)) {
			dataDictionary.Add("GAVersion", Global.Version.AppVersion);
		}
		WWW putRequest = NewRestRequest(url, dataDictionary);
		yield return putRequest;
		if (putRequest.isDone && putRequest.error == null && putRequest.progress == 1) {
			if (onUpdated != null) {
				onUpdated(true);
			}
		} else {		
			Logger.LogError(putRequest.error + ":" + JsonMapper.ToJson(dataDictionary));
			if(onUpdated != null) {
				onUpdated(false);
			}
		}
		isPreviousRequestInProgressing = false;
	}

	// A JSON request with the REST headers: a POST of data, or a GET when data is null.
	// method names another HTTP method for the server (X-HTTP-Method-Override), as WWW only sends GET and POST.
	public static WWW NewRestRequest(string url, object data, string method = null) {
		var encodingData = data == null ? null : System.Text.Encoding.ASCII.GetBytes(JsonMapper.ToJson(data));

		WWWForm form = new WWWForm();
		var headers = form.headers;
		headers["Content-Type"] = "application/json";
		headers["X-BAASBOX-APPCODE"] = "YOUR_APPCODE";
		headers["Authorization"] = "Basic YOUR_CREDENTIALS";
		if (method != null) {
			headers["X-HTTP-Method-Override"] = method;
		}

		return new WWW(url, encodingData, headers);
	}

	/// <summary>
	/// Pads 0–9 with a leading zero, e.g. 7 gives "07"; larger numbers stay as they are.
	/// </summary>
	private static string AddZeroPrefix(int number) {
		string prefix = number < 10 ? "0" : string.Empty;
		return prefix + number;
	}

	/// <summary>
	/// Gives a UTC timestamp to the second with a "Z" suffix; every part but the year has two
	/// digits.
	/// </summary>
	public static string GetUtcTime()
	{
		DateTime now = DateTime.UtcNow;
		string date = string.Format("{0}-{1}-{2}T{3}:{4}:{5}Z", now.Year, AddZeroPrefix(now.Month), AddZeroPrefix(now.Day),
			AddZeroPrefix(now.Hour), AddZeroPrefix(now.Minute), AddZeroPrefix(now.Second));
		return date;
	}

	/// <summary>
	/// Adds the platform and creation time to a copy of data, then sends it as an ordinary update.
	/// </summary>
	public void CreateRestRecord(string id, string url, Dictionary<string, object> data) {
		Dictionary<string, object> newData = new Dictionary<string, object>(data);
		newData.Add("Platform", Constants.GetPlatform());
		newData.Add("BaasboxCreatedAt", GetUtcTime());
		UpdateRestRecord(id, url, newData, null);
	}

	public void UpdateLoadingSceneRestRecord(Dictionary<string, object> data, System.Action<bool> onUpdated = null) {
		UpdateRestRecord(Global.Uuid, mSceneLoadingPutUrl, data, onUpdated);
	}

	public void UpdateLoadingSceneUserInfo() {
		UpdateRestRecord(Global.Uuid, mSceneLoadingPutUrl, new Dictionary<string, object>(), null);
	}

	public void UpdateLoadingSceneRestRecord(string key, object value, System.Action<bool> onUpdated = null) {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add(key, value);
		UpdateRestRecord(Global.Uuid, mSceneLoadingPutUrl, data, onUpdated);
	}

	public void UpdateAssetBundleRestRecord(Dictionary<string, object> data, System.Action<bool> onUpdated) {
		UpdateRestRecord(AssetBundleRecordUuid, mAssetBundlePutUrl, data, onUpdated);
	}

	/// <summary>
	/// In the Unity editor nothing is sent and onUpdated is never called.
	/// </summary>
	private void UpdateRestRecord(string id, string url, Dictionary<string, object> data, System.Action<bool> onUpdated) {
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			return;
		}
		ExecuteTimer.ExecuteInMainThread(() => {
			StartCoroutine(UpdateRestRecordEnumerator(id, url, data, onUpdated));
		});
	}
}
