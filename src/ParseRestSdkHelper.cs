/*
 * Talks to the Parse REST API for Facebook sign-in, reading and saving the current user, and
 * querying or saving class objects. Each async method builds a request dictionary, passes it to
 * ParseRestHelper.CallParseRestAPI with a callback, and completes a MyTaskCompletionSource from
 * that callback. Success paths call SetSuccess before SetResult. Failure paths only call
 * SetResult, with null, false, an empty list or the caller's own object. The Facebook login stores
 * the session token, object id and raw user dictionary in fields, which the user fetch, the user
 * save and object saves then reuse. LogoutParse clears that state.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using LitJson;
using Facebook.MiniJSON;
using System.Linq;

/// <summary>
/// Most response handling reads the outer JSON's "result" value as text and parses it again as a
/// second JSON object before looking for "error" or data keys.
/// </summary>
public class ParseRestSdkHelper : IParseHelper
{
    public GameObject restObject;
    /// <summary>
    /// Only the first instance constructed is stored here; later instances leave it pointing at the
    /// first.
    /// </summary>
    public static ParseRestSdkHelper Instance;
    /// <summary>
    /// Filled by the Facebook login and cleared by LogoutParse. Requests send it in their body
    /// under the key "SessionToken", not as a header.
    /// </summary>
    private string sessionToken;
    /// <summary>
    /// Filled by the Facebook login; SaveRemoteUserAsync appends it to the user URL to address the
    /// PUT.
    /// </summary>
    private string objectId;
    
    /// <summary>
    /// The user record from the login response. SetCurrentParseUser changes it in place, and
    /// SaveRemoteUserAsync sends the whole dictionary as the PUT body. While it is null,
    /// SaveRemoteUserAsync fails at once.
    /// </summary>
    private Dictionary<string, object> parseUserData;
    /// <summary>
    /// Set by SetCurrentParseUser when any field differs from parseUserData. Cleared after a
    /// successful PUT, or when a save finds nothing to send.
    /// </summary>
    private bool isDirty;
    
    public ParseRestSdkHelper(){
        // The constructor only fills the static Instance slot; all other state starts empty until
        // a login succeeds.
        if (Instance == null) {          		
            Instance = this;
        }
    }
    
    /// <summary>
    /// Signs in to Parse with Facebook credentials through a POST to the user URL. On success it
    /// caches objectId, sessionToken and the user dictionary, and returns a UserAccount built from
    /// the response. Every failure, including an exception inside the callback, completes with a
    /// null account and no success flag.
    /// </summary>
    public MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt){
        Logger.LogVerbose("LoginParseAsync(facebookId, accessToken, accessTokenExpiresAt)");
        Logger.LogVerbose("facebookId:" + facebookId);
        // Only whether the access token is present is logged, as "<empty>" or "<hidden>"; its
        // value never reaches the log.
        Logger.LogVerbose("accessToken:" + (String.IsNullOrEmpty(accessToken) ? "<empty>" : "<hidden>"));
        Logger.LogVerbose("accessTokenExpiresAt:" + accessTokenExpiresAt.ToLocalTime());
        
        Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");
        
        // The expiry is converted to UTC first, so the literal 'Z' suffix in the format is
        // accurate. The result has the form yyyy-MM-ddTHH:mm:ss.fffZ, with milliseconds.
        string facebookExpireTime = accessTokenExpiresAt.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");
        IDictionary<String, string> facebookData = new Dictionary<String, string>
        {
            {"access_token", accessToken},                        
            {"expiration_date", facebookExpireTime},
            {"id", facebookId}
        };
        
        Dictionary<string, object> authData = new Dictionary<string, object>
        {
            {"facebook", facebookData}                        
        };
        // The finished body nests as
        // {"authData":{"facebook":{"access_token":…,"expiration_date":…,"id":…}}}.
        Dictionary<string, object> dataRequest = new Dictionary<string, object>
        {   
            {"authData", authData}                             
        };
        var taskSource = new MyTaskCompletionSource<UserAccount>();
        ParseRestHelper.CallParseRestAPI(ParseRestHelper.userURL, dataRequest, "POST",
            (string t) => {
                try {
                    // CheckErrorForResult returns true for empty text, for text that LitJson
                    // cannot map to a dictionary, and for a top-level "error". Any of these ends
                    // the login with null.
                    if (CheckErrorForResult(t)) {
                        taskSource.SetResult(null);
                        return;
                    }
                    
                    Dictionary<String, object> resultJson = Json.Deserialize(t) as Dictionary<String, object>;
                    string result = ParseHelper.getDataValueForKey(resultJson, "result");
                        
                    // The "result" value is itself JSON text. If it is not a JSON object, the cast
                    // gives null and the login ends without touching cached state.
                    Dictionary<String, object> resultObject = Json.Deserialize(result) as Dictionary<String, object>;
                    if(resultObject == null){
                        taskSource.SetResult(null);
                        return;
                    }
                    // This dictionary becomes the live user record that later saves change and
                    // send, so it is stored before the error checks below.
                    this.parseUserData = resultObject;
                    string resultError = ParseHelper.getDataValueForKey(resultObject, "error");
                    this.objectId = ParseHelper.getDataValueForKey(resultObject, "objectId");
                    this.sessionToken = ParseHelper.getDataValueForKey(resultObject, "sessionToken");
                    
                    // The token is written back under "SessionToken" so that a later PUT of
                    // parseUserData carries it in its body.
                    this.parseUserData["SessionToken"] = sessionToken;
                    
                    string LoginParseResult = String.IsNullOrEmpty(resultError) ? "success" : "fail";
                    Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + LoginParseResult);
                    Logger.LogVerbose("sessionToken: " + (String.IsNullOrEmpty(sessionToken) ? string.Empty : "<hidden>") + ", objectId" + (objectId ?? string.Empty));
                    
                    // The login is accepted when there is no inner error. It is also accepted with
                    // an inner error, as long as a session token or an objectId came back.
                    if(String.IsNullOrEmpty(resultError) || !String.IsNullOrEmpty(sessionToken) || !String.IsNullOrEmpty(objectId)){
                        UserAccount newUserAccount = NewUserAccount(resultObject);
                        if(newUserAccount == null){
                            taskSource.SetResult(null);
                            return;
                        }
                        
                        // An account counts as new when createdAt equals updatedAt. NewUserAccount
                        // copies createdAt into a missing updatedAt, so a response without
                        // updatedAt also marks the user as new.
                        newUserAccount.IsNewUser = newUserAccount.createdAt.Equals(newUserAccount.updatedAt);
                        newUserAccount.IsFacebookLogined = true;
                        // SetSuccess comes before SetResult so the task is flagged successful when
                        // its result becomes available.
                        taskSource.SetSuccess();
                        taskSource.SetResult(newUserAccount);                        
                        Logger.LogVerbose("LoginParseAsync successfully in ParseRestSdkHelper");
                    }else{
                        taskSource.SetResult(null);
                    }
                } catch(Exception e) {
                    Logger.LogError("Got exception in ParseRestSdkHelper.LoginParseAsync, exception: " + e);
                    taskSource.SetResult(null);
                }
                
                return;
            }
        );
        
        return taskSource.Task;
    }
    
    public MyTask<UserAccount> LoginParseAsync(string userName, string password) {
        var loginTask = new MyTask<UserAccount>();
        loginTask.SetSuccess();
        loginTask.SetResult(null);
        return loginTask;
    }

    public MyTask<UserAccount> SignUpParseAsync(string userName, string password, string email) {
        var loginTask = new MyTask<UserAccount>();
        loginTask.SetSuccess();
        loginTask.SetResult(null);
        return loginTask;
    }
    
    public MyTask<bool> IsUserExistOnParse(string userName){
        var existTask = new MyTask<bool>();
        existTask.SetSuccess();
        existTask.SetResult(true);
        return existTask;
    }
    
    public MyTask<bool> DeleteRemoteUserAsync() {
        var deletionTask = new MyTask<bool>();
        deletionTask.SetSuccess();
        deletionTask.SetResult(true);
        return deletionTask;
    }
	
    /// <summary>
    /// Clears the cached session. Afterwards SaveRemoteUserAsync fails without a request, and other
    /// requests send a null "SessionToken".
    /// </summary>
    public void LogoutParse() {            
        objectId = null;
        sessionToken = null;
        parseUserData = null;
    }
    
    /// <summary>
    /// Fetches the current user with a GET to the "me" URL, sending the cached session token. It
    /// completes with a new UserAccount only when the inner result has no "error" and
    /// NewUserAccount succeeds; otherwise the result is null.
    /// </summary>
    public MyTask<UserAccount> GetRemoteUserAsync() {
        var taskSource = new MyTaskCompletionSource<UserAccount>();
        Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");
        Dictionary<string, object> dataRequest = new Dictionary<string, object>
        {
            {"SessionToken", sessionToken}
        };
        ParseRestHelper.CallParseRestAPI(ParseRestHelper.meURL, dataRequest, "GET",
            (string t) => {
                // A top-level error is already logged inside CheckErrorForResult; this branch adds
                // one more log line and finishes with null.
                if (String.IsNullOrEmpty(t) || CheckErrorForResult(t)) {
                    Logger.LogError("GetRemoteUserAsync in ParseRestSdkHelper failed, t is null or empty.");
                    taskSource.SetResult(null);
                    return;
                }
                
                try{
                    // The outer layer is parsed with LitJson and the inner "result" with MiniJSON.
                    // If the inner parse fails, resultObject is null and the later steps throw
                    // into the catch.
                    Dictionary<string, object> resultData = JsonMapper.ToObject<Dictionary<string, object>>(t);
                    string result = ParseHelper.getDataValueForKey(resultData, "result");		
                    Dictionary<String, object> resultObject = Json.Deserialize(result) as Dictionary<String, object>;
                    string resultError = ParseHelper.getDataValueForKey(resultObject, "error");
                    string GetRemoteUserResult = String.IsNullOrEmpty(resultError) ? "success" : "fail";
                    Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + GetRemoteUserResult);
                    UserAccount userAccount = NewUserAccount(resultObject);                    
                    if (String.IsNullOrEmpty(resultError) && userAccount != null) {							
                        taskSource.SetSuccess();
                        taskSource.SetResult(userAccount);
                    } else {
                        taskSource.SetResult(null);
                        Logger.LogError("GetRemoteUserAsync failed, exception: " + resultError);
                    }
                }catch(Exception e){
                	   Logger.LogError("GetRemoteUserAsync failed, exception: " + e.StackTrace);
                	   taskSource.SetResult(null);
                }
                return;
            }
        );
        return taskSource.Task;
    }
    
    /// <summary>
    /// Merges the caller's account into the cached Parse user dictionary, then PUTs it only if
    /// something changed. The short-circuit order matters: SetCurrentParseUser runs only when a
    /// login has filled parseUserData. The task completes with true after a successful PUT, or at
    /// once when nothing changed. It completes with false for no login, a failed merge, or any
    /// failed response.
    /// </summary>
    public MyTask<bool> SaveRemoteUserAsync(UserAccount remoteUserAccount) {
        var taskSource = new MyTaskCompletionSource<bool>();
        
        if(this.parseUserData != null && SetCurrentParseUser(remoteUserAccount)){                                        
            if(this.isDirty){
                Logger.Log("[isDirty = true] in ParseRestSdkHelper:SaveRemoteUserAsync");
                // Produces "<userURL>/<objectId>", using the objectId cached by the login.
                string urlRequest = ParseRestHelper.userURL + "/" + objectId;
                // The session token is written again before each PUT in case the merge or a
                // logout-and-login changed the dictionary.
                parseUserData["SessionToken"] = sessionToken;
                ParseRestHelper.CallParseRestAPI(urlRequest, parseUserData, "PUT",
                    (string t) => {
                        if (String.IsNullOrEmpty(t) || CheckErrorForResult(t)) {
                            Logger.LogError("SaveRemoteUserAsync in ParseRestSdkHelper failed, t is null or empty.");
                            taskSource.SetResult(false);
                            return;
                        }
                        
                        try{
                            Dictionary<String, object> resultObject = Json.Deserialize(t) as Dictionary<String, object>;
                            if(resultObject == null){
                                Logger.LogError("Failed to Deserialize in ParseRestSdkHelper:SaveRemoteUserAsync");
                                taskSource.SetResult(false);
                                return;
                            }
                            
                            string resultData = ParseHelper.getDataValueForKey(resultObject, "result");                            
                            // Like the other calls, the save response carries the real answer as
                            // JSON text under "result", so it is parsed a second time.
                            Dictionary<String, object> resultObjectData = Json.Deserialize(resultData) as Dictionary<String, object>;
                            if(resultObjectData == null){
                                Logger.LogError("Failed to Deserialize result in ParseRestSdkHelper:SaveRemoteUserAsync");
                                taskSource.SetResult(false);
                                return;
                            }
                            
                            string resultError = ParseHelper.getDataValueForKey(resultObjectData, "error");
                            string SetRemoteUserResult = String.IsNullOrEmpty(resultError) ? "success" : "fail";
                            Logger.LogVerbose("ParseRestHelper.CallParseRestAPI completed. The result is: " + SetRemoteUserResult);
                            
                            if (String.IsNullOrEmpty(resultError)) {
                                // The server's new updatedAt is copied to the caller's account in
                                // UTC. If it does not parse, the old value stays and the save
                                // still reports success.
                                string updatedAt = ParseHelper.getDataValueForKey(resultObjectData, "updatedAt");
                                DateTime tmpDateTime;
                                if(DateTime.TryParse(updatedAt, out tmpDateTime)){
                                    remoteUserAccount.updatedAt = tmpDateTime.ToUniversalTime();
                                }
                                // isDirty is cleared only here and on the no-change path. After a
                                // failed PUT it stays set, so the next call sends the data again.
                                this.isDirty = false;
                                taskSource.SetResult(true);
                                Logger.LogVerbose("SaveRemoteUserAsync successfully, value changed");
                            } else {
                                taskSource.SetResult(false);
                                Logger.LogError("SaveRemoteUserAsync failed, exception: " + resultError);
                            }
                        }catch(Exception e){
                            Logger.LogError("SaveRemoteUserAsync failed, exception: " + e);
                            taskSource.SetResult(false);
                        }
                        
                        return;
                    }
                );
            }else{
                // Nothing differed from the cached record, so no request is made and the save
                // reports success at once.
                this.isDirty = false;
                taskSource.SetResult(true);
                Logger.LogVerbose("SaveRemoteUserAsync successfully, no value changed");
            }       
        }else{      
            taskSource.SetResult(false);      
            Logger.LogError("ParseUser.CurrentUser is null or SetCurrentParseUser failed");
        }
        
        return taskSource.Task;
    }
    
    /// <summary>
    /// Copies the account's fields into parseUserData. The account goes through a
    /// LitJson-then-MiniJSON round trip to get a plain dictionary, then each key is merged except
    /// username, createdAt and updatedAt. Any key that is new or has a different value sets
    /// isDirty. Returns false only when the round trip does not give a dictionary or something
    /// throws. A merge cut short by an exception keeps whatever keys were already written.
    /// </summary>
    private bool SetCurrentParseUser(UserAccount userAccount)
    {
        Logger.Log("SetCurrentParseUser");
        bool setResult = false;
        try {
            string UserAccountJsonStr = JsonMapper.ToJson(userAccount);
            object userAccountInfo = Json.Deserialize(UserAccountJsonStr);
            
            var userAccountJsonData = userAccountInfo as IDictionary;
            if (userAccountJsonData == null) {
                Logger.Log("Deserialize json from class failed! ClassName: UserAccount");
                return false;
            }
            
            Logger.Log("Deserialize json from class successfully");
            // The keys are copied to an array first because the loop assigns
            // userAccountJsonData[key]. Changing a dictionary while enumerating its own Keys would
            // throw.
            string[] userAccountKeys = new string[userAccountJsonData.Keys.Count];
            userAccountJsonData.Keys.CopyTo(userAccountKeys, 0);
            
            foreach (string key in userAccountKeys) {
                // Username is never copied into the record sent to the server.
                if(key.Equals("username")){
                    continue;
                }
                
                // These timestamps belong to the server and are left as the login or last save
                // returned them.
                if(key.Equals("createdAt") || key.Equals("updatedAt")){
                    continue;
                }
                
                if(userAccountJsonData.Contains(key)) {
                    // DateTime fields are wrapped as the Parse date shape
                    // {"__type":"Date","iso":…}. If the value does not parse as a date, the raw
                    // value is compared and sent as is.
                    if(ParseHelper.IsDateTimeType(userAccount, key)){
                        Logger.Log("This is a dateTime type: " + key);
                        Dictionary<string, object> parseDateData = new Dictionary<string, object>();
                        parseDateData.Add("__type", "Date");
                        DateTime result;
                        if(DateTime.TryParse(userAccountJsonData[key].ToString(), out result)){
                            try{
                                parseDateData.Add("iso", result.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"));
                                userAccountJsonData[key] = parseDateData;
                            }catch(Exception e){
                                Logger.LogError(e);
                            }
                        }
                    }
                    
                    // A key is written, and the record marked dirty, when it is missing, holds
                    // null, or is not Equal to the new value. Equal values leave both untouched.
                    if(!parseUserData.ContainsKey(key) || parseUserData[key] == null || !parseUserData[key].Equals(userAccountJsonData[key])){
                        parseUserData[key] = userAccountJsonData[key];
                        if(!isDirty){
                            isDirty = true;
                        }
                    }
                }
            }
            
            setResult = true;
            Logger.Log("SetCurrentParseUser successfully");
        } catch(Exception e) {
            Logger.LogError("SetCurrentParseUser failed, exception: " + e);
        }
        
        return setResult;
    }
    
    /// <summary>
    /// Builds a UserAccount from a server dictionary, starting from a default account's serialized
    /// key set. Keys in both are copied over, keys only in the response are ignored, and keys only
    /// in the account keep their defaults. createdAt and updatedAt are parsed from text to UTC.
    /// Other DateTime fields are read from the nested "iso" value. Any parse or cast failure
    /// returns null.
    /// </summary>
    private UserAccount NewUserAccount(Dictionary<string, object> resultObject) {
        UserAccount userAccount = new UserAccount();		
        try {
            string userInfo = JsonMapper.ToJson(userAccount);
            Dictionary<String, object> userInfoData = 
                    (Dictionary<String, object>)Json.Deserialize(userInfo);
            string[] userInfoKeys = new string[userInfoData.Keys.Count];
            userInfoData.Keys.CopyTo(userInfoKeys,0);
            foreach (string key in userInfoKeys) {
                if(resultObject.ContainsKey(key)){
                    if(key.Equals("createdAt") || key.Equals("updatedAt")){
                        // createdAt and updatedAt arrive as plain ISO strings rather than Parse
                        // Date objects, so they are parsed directly.
                        userInfoData[key] = DateTime.Parse(resultObject[key].ToString()).ToUniversalTime();
                    }else if(ParseHelper.IsDateTimeType(userAccount, key)){
                        // The Date object is reserialized and parsed again so its "iso" entry can
                        // be read as a dictionary value.
                        string valueJson = JsonMapper.ToJson(resultObject[key]);
                        Dictionary<String, object> valueObject = 
                            (Dictionary<String, object>)Json.Deserialize(valueJson);
                        DateTime isoObj = DateTime.Parse(valueObject["iso"].ToString()).ToUniversalTime();
                        userInfoData[key] = isoObj;
                    }else{
                        userInfoData[key] = resultObject[key];
                    }
                }
            }
            
            string userJson = JsonMapper.ToJson(userInfoData);
            // The patched dictionary is turned back into JSON and mapped onto a fresh UserAccount,
            // so LitJson's type conversion fills the typed fields.
            userAccount = JsonMapper.ToObject<UserAccount>(userJson);		
            // When the response has no updatedAt, it is set to createdAt. The login's IsNewUser
            // check then sees the two as equal.
            if (userAccount.updatedAt.Equals(default(DateTime))) {
                userAccount.updatedAt = userAccount.createdAt;
            }	
        } catch (Exception e) {			
            Logger.LogError("NewUserAccount failed, exception: " + e.StackTrace);
            userAccount = null;
        }

        return userAccount;
    }
    
    /// <summary>
    /// Looks up a single object where a field equals a value. It completes with the first row, or
    /// with null when nothing matches or the query fails. Success is flagged only when the query
    /// succeeds.
    /// </summary>
    public MyTask<DataObject> GetParseObjectAsync(string className, string key, string value)
    {
        var taskSource = new MyTaskCompletionSource<DataObject>();
        Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");
        Dictionary<string, object> dataRequest = new Dictionary<string, object>
        {
            {"SessionToken", sessionToken}
        };
        Dictionary<string, object> where = new Dictionary<string, object>{
            {key, value}
        };
        // For key "FacebookID" and value "42", the query becomes where={"FacebookID":"42"}&limit=1
        // before escaping.
        var query = "where=" + JsonMapper.ToJson(where) + Limit(1);
        GetDataFromQueryAsync(className, query).ContinueWith(t => {
            if (t.IsSuccess) {
                taskSource.SetSuccess();
            }                       
            // Every callback path in GetDataFromQueryAsync sets a list, so FirstOrDefault gives
            // null rather than throwing when no rows come back.
            taskSource.SetResult(t.Result.FirstOrDefault());
        });
        return taskSource.Task;
    }

    /// <summary>
    /// Creates or updates a class object. A non-empty ObjectId selects a PUT to
    /// "&lt;classURL&gt;/&lt;ClassName&gt;/&lt;ObjectId&gt;"; otherwise a POST goes to
    /// "&lt;classURL&gt;/&lt;ClassName&gt;". On success the server's updatedAt, createdAt and
    /// objectId are written back into the same DataObject. Every failure completes with that object
    /// unchanged and no success flag.
    /// </summary>
    public MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject)
    {
        var taskSource = new MyTaskCompletionSource<DataObject>();
        try{
            if(dataObject != null){
                Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");
                string urlRequest, methodRequest;
                if(!String.IsNullOrEmpty(dataObject.ObjectId)){                
                    urlRequest = ParseRestHelper.classURL + "/" + dataObject.ClassName + "/" + dataObject.ObjectId;
                    methodRequest = "PUT";
                }else{
                    urlRequest = ParseRestHelper.classURL + "/" + dataObject.ClassName;
                    methodRequest = "POST";
                }
                // The object's key/value pairs are copied into a new dictionary, so adding
                // "SessionToken" to the body leaves dataObject itself unchanged.
                var dataRequest = dataObject.ToDictionary(o => o.Key, o => o.Value) as Dictionary<string, object>;
                dataRequest["SessionToken"] = sessionToken;
                ParseRestHelper.CallParseRestAPI(urlRequest, dataRequest, methodRequest, 
                    (string t) => {
                        if (String.IsNullOrEmpty(t)) {
                            Logger.LogError("SaveParseObjectAsync failed.");
                            taskSource.SetResult(dataObject);
                            return;
                        }
                        
                        try{
                            object saveResult = Json.Deserialize(t);
                            Dictionary<String, object> resultJson = saveResult as Dictionary<String, object>;
                            if(resultJson == null){
                                taskSource.SetResult(dataObject);
                                return;
                            }                        
                            string resultObjectStr = ParseHelper.getDataValueForKey(resultJson, "result");
                            if(String.IsNullOrEmpty(resultObjectStr)){
                                taskSource.SetResult(dataObject);
                                return;
                            }
                            Dictionary<String, object> resultObject = Json.Deserialize(resultObjectStr) as Dictionary<String, object>;
                            if(resultObject == null){
                                taskSource.SetResult(dataObject);
                                return;
                            }
                            string updatedAt = ParseHelper.getDataValueForKey(resultObject, "updatedAt");
                            string createdAt = ParseHelper.getDataValueForKey(resultObject, "createdAt");
                            string objectId = ParseHelper.getDataValueForKey(resultObject, "objectId");
                            DateTime tmpDateTime;
                            // Each timestamp is written only when present and parseable. An update
                            // response normally has no createdAt, so an existing createdAt is
                            // kept.
                            if(!String.IsNullOrEmpty(updatedAt) && DateTime.TryParse(updatedAt, out tmpDateTime)){
                                dataObject["updatedAt"] = tmpDateTime;
                            }
                            DateTime tmpDateTimeNew;
                            if(!String.IsNullOrEmpty(createdAt) && DateTime.TryParse(createdAt, out tmpDateTimeNew)){
                                dataObject["createdAt"] = tmpDateTimeNew;
                            }
                            if(!String.IsNullOrEmpty(objectId)){
                                dataObject["objectId"] = objectId;
                            }
                            taskSource.SetSuccess();
                            taskSource.SetResult(dataObject);
                            Logger.LogVerbose("SaveParseObjectAsync successfully in ParseRestSdkHelper");
                        }catch(Exception e){
                            Logger.LogError("Throw exception in ParseRestSdkHelper:SaveParseObjectAsync, exception: " + e);
                            taskSource.SetResult(dataObject);
                        }                        
                    }
                );
            }else{
                Logger.LogError("dataObject is null in ParseRestSdkHelper:SaveParseObjectAsync");
                taskSource.SetResult(dataObject);  
            }
        }catch(Exception e){
            Logger.LogError("SaveParseObjectAsync failed, exception: " + e);
            taskSource.SetResult(dataObject);  
        }

        return taskSource.Task;
    }

    /// <summary>
    /// Lists open requests for help: DynamicInfo rows of Type 1 that are not Done, sent by any of
    /// the given friends to this user or to "All". The newest 50 come first, by updatedAt.
    /// </summary>
    public MyTask<List<DataObject>> GetHelpMeListAsync(bool isNewUser, string[] allFriendIds)
    {
        Logger.Log("GetHelpMeListAsync");
        // New users also match rows addressed to their full name, as well as to their Facebook id
        // or "All".
        string[] ToRange = isNewUser ? new[] { FacebookUserProfile.ID, FacebookUserProfile.UserFullName, "All" } : new[] { FacebookUserProfile.ID, "All" };
        Dictionary<string, object> where = new Dictionary<string, object>{
            {"From", new Dictionary<string, object>{ {"$in", allFriendIds} }},
            {"To", new Dictionary<string, object>{ {"$in", ToRange} }},
            {"Type", 1},
            {"Done", false}
        };
        var query = "where=" + JsonMapper.ToJson(where) + OrderByDescending("updatedAt") + Limit(50);        
        return GetDataFromQueryAsync(typeof(DynamicInfo).Name, query);
    }
    
    /// <summary>
    /// Lists the given user's LIKE and SEND_GRADE activity addressed to this user or to "All",
    /// newest first, capped at 50.
    /// </summary>
    public MyTask<List<DataObject>> GetDynamicInfosAsync(string facebookId)
    {
        Logger.Log("GetDynamicInfosAsync");
        var toRange = new[] { FacebookUserProfile.ID, "All" };
        var typeRange = new[] { (int)TYPE_UPDATE_STATUS.LIKE, (int)TYPE_UPDATE_STATUS.SEND_GRADE };
        Dictionary<string, object> where = new Dictionary<string, object>{
            {"From", facebookId},
            {"To", new Dictionary<string, object>{ {"$in", toRange} }},
            {"Type", new Dictionary<string, object>{ {"$in", typeRange} }},
        };
        var query = "where=" + JsonMapper.ToJson(where) + OrderByDescending("updatedAt") + Limit(50);
        return GetDataFromQueryAsync(typeof(DynamicInfo).Name, query);
    }

    /// <summary>
    /// Fetches UserInfo rows whose FacebookID is any of the given ids, newest first. No limit is
    /// added, so the server's default page size applies.
    /// </summary>
    public MyTask<List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds)
    {
        Logger.Log("GetFriendUserInfoListAsync");
        Dictionary<string, object> where = new Dictionary<string, object>
        {
            {"FacebookID", new Dictionary<string, object>{{ "$in", friendIds }}},
        };
        var query = "where=" + JsonMapper.ToJson(where) + OrderByDescending("updatedAt");
        return GetDataFromQueryAsync(typeof(UserInfo).Name, query);
    }
    
    public MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync() {
        Logger.Log("GetAllLimitedTimeOffersAsync");
        // Only the major version is kept; for AppVersion "3.2.1" this gives "3".
        var appVersion = Global.Version.AppVersion.Split('.').First();
        Dictionary<string, object> where = new Dictionary<string, object>
        {
            {"GAVersion", new Dictionary<string, object>{{ "$regex", "^" + appVersion + "(\\.|$)" }}},
        };
        var query = "where=" + JsonMapper.ToJson(where);
        return GetDataFromQueryAsync("LimitedTimeOffers", query);
    }
    
    /// <summary>
    /// Lists pending friend invites sent by the given friends to this user's full name or Facebook
    /// id, newest first and not Done. isNewUser does not change the query.
    /// </summary>
    public MyTask<List<DataObject>> GetInboxItemsAsync(bool isNewUser, string[] friendIds)
    {
        Logger.Log("GetInboxItemsAsync");
        var ToRange = new[] { FacebookUserProfile.UserFullName, FacebookUserProfile.ID };
        var typeRange = new[] { (int)TYPE_UPDATE_STATUS.INVITE_FRIEND, (int)TYPE_UPDATE_STATUS.INVITE_FRIEND_GET_BLADE };
        Dictionary<string, object> where = new Dictionary<string, object>{{
            "From", new Dictionary<string, object>
            {
                { "$in", friendIds }
            }},
            {"To", new Dictionary<string, object>
            {
                { "$in", ToRange }
            }},
            {"Type", new Dictionary<string, object>
            {
                { "$in", typeRange }
            }},
            {"Done", false}
        };
        var query = "where=" + JsonMapper.ToJson(where) + OrderByDescending("updatedAt");
        return GetDataFromQueryAsync(typeof(DynamicInfo).Name, query);
    }

    /// <summary>
    /// Finds the most recent INVITE this user sent to the given friend name, by createdAt. It
    /// completes with null when there is none.
    /// </summary>
    public MyTask<DataObject> GetLatestInviteDynamicInfoAsync(string friendName)
    {
        Logger.Log("GetLatestInviteDynamicInfoAsync");
        var getTask = new MyTaskCompletionSource<DataObject>();
        Dictionary<string, object> where = new Dictionary<string, object>
        {
            {"Type", (int)TYPE_UPDATE_STATUS.INVITE},
            {"From", FacebookUserProfile.ID},
            {"To", friendName}
        };
        var query = "where=" + JsonMapper.ToJson(where) + OrderByDescending("createdAt") + Limit(1);
        GetDataFromQueryAsync(typeof(DynamicInfo).Name, query).ContinueWith(t => {
            if (t.IsSuccess) {
                getTask.SetSuccess();
            }           
            getTask.SetResult(t.Result.FirstOrDefault());
        });
        return getTask.Task;
    }

    /// <summary>
    /// Reads the first Version row whose Type equals typeName, or null. No order is given, so with
    /// several matches the server decides which comes first.
    /// </summary>
    public MyTask<DataObject> GetAssetBundleVersionAsync(string typeName)
    {
        Logger.Log("GetAssetBundleVersionAsync");
        var getTask = new MyTaskCompletionSource<DataObject>();

        var where = new Dictionary<string, object>
        {
            {"Type", typeName}
        };
        var query = "where=" + JsonMapper.ToJson(where);
        GetDataFromQueryAsync("Version", query).ContinueWith(t => {
            if (t.IsSuccess) {
                getTask.SetSuccess();
            }           
            getTask.SetResult(t.Result.FirstOrDefault());
        });
        return getTask.Task;
    }
    
    /// <summary>
    /// Runs the same Version lookup as GetAssetBundleVersionAsync and returns its first match or
    /// null.
    /// </summary>
    public MyTask<DataObject> GetAppVersionAsync(string typeName)
    {
        Logger.Log("GetAppVersionAsync");
        var getTask = new MyTaskCompletionSource<DataObject>();

        var where = new Dictionary<string, object>
        {
            {"Type", typeName}
        };
        var query = "where=" + JsonMapper.ToJson(where);
        GetDataFromQueryAsync("Version", query).ContinueWith(t => {
            if (t.IsSuccess) {
                getTask.SetSuccess();
            }           
            getTask.SetResult(t.Result.FirstOrDefault());
        });
        return getTask.Task;
    }
	
	public UserAccount GetCachedUserAccount() {
        return null;
    }
		
    public void CancelAllRunningTasks() {        
    }
    
    public MyTask<bool> UploadLogAsync(string fileName, byte[] data)
    {
        return new MyTask<bool>();
    }
    
    public void RecordDeletedAnonymousAccountOnParse(UserAccount anonymousAccount) {
        
    }

    /// <summary>
    /// Builds a query fragment; the leading minus asks for descending order, e.g.
    /// "&amp;order=-updatedAt".
    /// </summary>
    private string OrderByDescending(string by) {
        return "&order=-" + by;
    }

    /// <summary>
    /// Builds a query fragment such as "&amp;limit=50".
    /// </summary>
    private string Limit(int limit) {
        return "&limit=" + limit;
    }

    /// <summary>
    /// Runs a GET query on a class and turns each returned row into a DataObject. The query string
    /// is URL-escaped and appended after "?", and the request body is empty. The response is read
    /// as outer JSON, then a "result" text, then inner JSON with a "results" array. Any failure
    /// inside the callback completes with an empty list and no success flag.
    /// </summary>
    private MyTask<List<DataObject>> GetDataFromQueryAsync(string className, string query) {
        var taskSource = new MyTaskCompletionSource<List<DataObject>>();
        List<DataObject> dataList = new List<DataObject>();

        try{
            Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI, className: " + className);
            Dictionary<string, object> dataRequest = new Dictionary<string, object>();
            // The whole query, including the JSON filter, is escaped in one pass before it is
            // joined to the URL.
            query = WWW.EscapeURL(query);
            string urlRequest = ParseRestHelper.classURL + "/" + className + "?" + query;
            ParseRestHelper.CallParseRestAPI(urlRequest, dataRequest, "GET", 
                (string t) => {
                    if (String.IsNullOrEmpty(t) || CheckErrorForResult(t)) {
                        taskSource.SetResult(dataList);
                        return;
                    } 
                    
                    try{
                        Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + t);
                        
                        Dictionary<String, object> resultJson = Json.Deserialize(t) as Dictionary<String, object>;
                        if(resultJson == null){
                            taskSource.SetResult(dataList);
                            return;
                        }
                        
                        string result = ParseHelper.getDataValueForKey(resultJson, "result");
                        if(String.IsNullOrEmpty(result)){
                            taskSource.SetResult(dataList);
                            return;
                        }
                        
                        resultJson = Json.Deserialize(result) as Dictionary<String, object>;
                        if(resultJson == null){
                            taskSource.SetResult(dataList);
                            return;
                        }
                        // A missing "results" key throws KeyNotFoundException, which the catch
                        // below turns into an empty list.
                        var results = resultJson["results"] as List<object>;                            
                        if(results == null){
                            taskSource.SetResult(dataList);
                            return;
                        }                            
                        List<Dictionary<string, object>> resultObjects = new List<Dictionary<string, object>>();
                        foreach(var resultObject in results){
                            resultObjects.Add(resultObject as Dictionary<string, object>);
                        }                        
                        
                        // Success is flagged once the array has been read, so an empty result
                        // still counts as a successful query.
                        taskSource.SetSuccess();
                        if(!resultObjects.Any()){
                            taskSource.SetResult(dataList);
                        }else{                            
                            foreach(var resultObject in resultObjects){
                                // Parse Date and File values are converted in place before the row
                                // is wrapped, so DataObject sees DateTime values and URL strings.
                                DealWithSpecialType(resultObject);
                                dataList.Add(new DataObject(className, resultObject));
                            }
                            taskSource.SetResult(dataList);
                        }
                    }catch(Exception e){
                        Logger.LogError("GetDataFromQueryAsync in ParseRestSdkHelper failed, exception: " + e + "\nresult: " + t);
                        taskSource.SetResult(dataList);
                    }
                    
                    return;
                }
            );
        }catch(Exception e){
            Logger.LogError("GetParseObjectAsync failed, exception: " + e.StackTrace);
        }

        return taskSource.Task;
    }
    
    /// <summary>
    /// Replaces Parse special values in a row in place. {"__type":"Date","iso":…} becomes a UTC
    /// DateTime, and {"__type":"File","url":…} becomes the url string. Other dictionaries, and
    /// other __type values, are left as they are.
    /// </summary>
    private static void DealWithSpecialType(Dictionary<string, object> data){
        Logger.Log("Start DealWithSpecialType");
        // The loop runs over a copy because it assigns into data. Writing to a dictionary while
        // enumerating that same dictionary would throw.
        var cloneData = new Dictionary<string, object>(data);
        foreach (var kvp in cloneData)
        {
            var valueDic = kvp.Value as Dictionary<string, object>;
            if (valueDic != null && valueDic.ContainsKey("__type")) {
                if (valueDic["__type"].Equals("Date")) {
                    DateTime tmpDateTime = DateTime.Parse(valueDic["iso"].ToString()).ToUniversalTime();
                    data[kvp.Key] = tmpDateTime;                    
                } else if (valueDic["__type"].Equals("File")) {
                    string url = valueDic["url"].ToString();
                    data[kvp.Key] = url;
                }
            }
        }
        Logger.Log("Complete DealWithSpecialType");
    }
    
    /// <summary>
    /// Reports whether a raw response should count as failed. The answer is true for null or empty
    /// text, for text LitJson cannot map to a dictionary, or for a non-empty top-level "error".
    /// Errors nested inside the "result" text are not seen here, so callers check them again.
    /// </summary>
    private static bool CheckErrorForResult(string result){
        Logger.Log("CheckError for result");
        bool CheckResult = false;
        try{
            if(!String.IsNullOrEmpty(result)){
                Dictionary<string, object> resultData = JsonMapper.ToObject<Dictionary<string, object>>(result);
                string error = ParseHelper.getDataValueForKey(resultData, "error");
                if(!String.IsNullOrEmpty(error)){
                    Logger.LogError("CheckError, error: " + error);
                    CheckResult = true;
                }
            }else{
                CheckResult = true;
            }
        }catch(Exception e){
            Logger.LogError("Throw exception when CheckErrorForResult, exception: " + e);
            CheckResult = true;
        }
        return CheckResult;
    }
}
