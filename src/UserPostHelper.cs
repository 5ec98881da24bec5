/*
 * Names nine analytics collections and their column names. Four static helpers cover push
 * notification clicks, new users, referrals and deep links: each packs its string arguments into a
 * dictionary keyed by the matching column class and sends one record through
 * BaasBoxRestHelper.CreateRecord. The helpers keep no state, return nothing and pass null as the
 * last argument, so the caller learns nothing of the outcome. The other five column classes have
 * no helper in this class.
 */
#region Using Directives

using System.Collections.Generic;

using UnityEngine;

#endregion
public class UserPostHelper : MonoBehaviour {
    /// <summary>
    /// Each constant is the collection name passed as the first argument to CreateRecord; the
    /// backend sees its value, not the field name.
    /// </summary>
    public static string T_GA_UserOpenFeedDialogHistory = "GA_UserOpenFeedDialogHistory";
    public static string T_GA_ShareWindowShowHistory = "GA_ShareWindowShowHistory";
    public static string T_GA_UserFeedHistory = "GA_UserFeedHistory";
    public static string T_GA_PushNotificationClickHistory = "GA_PushNotificationClickHistory";
    public static string T_GA_UserFeedSummary = "GA_UserFeedSummary";
    public static string T_GA_NewUserHistory = "GA_NewUserHistory";
    public static string T_GA_ReferUserHistory = "GA_ReferUserHistory";
    public static string T_GA_DeeplinkHistory = "GA_DeepLinkHistory";
    public static string T_GA_NewUserGrowthSummary = "GA_NewUserGrowthSummary";

    /// <summary>
    /// All arguments are strings taken by position, with ref_message before platform and fbid, so a
    /// caller that swaps them stores values under the wrong columns without any error.
    /// </summary>
    public static void Create_GAPushNotificationClickHistoryObject(string ref_message, string platform, string fbid, string fullname, string gender, string pictureUrl)  
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(T_GA_PushNotificationClickHistory_Columns.fbid, fbid);
        parameters.Add(T_GA_PushNotificationClickHistory_Columns.platform, platform);
        parameters.Add(T_GA_PushNotificationClickHistory_Columns.ref_message, ref_message);
        parameters.Add(T_GA_PushNotificationClickHistory_Columns.full_name, fullname);
        parameters.Add(T_GA_PushNotificationClickHistory_Columns.gender, gender);
        parameters.Add(T_GA_PushNotificationClickHistory_Columns.pictureUrl, pictureUrl);

        // Example: fbid "123" and platform "ios" produce a GA_PushNotificationClickHistory record
        // with fbid "123", platform "ios" and the other four columns.
        BaasBoxRestHelper.Instance.CreateRecord(T_GA_PushNotificationClickHistory, parameters, null);
    }

    /// <summary>
    /// Stores the four identity columns in GA_NewUserHistory.
    /// </summary>
    public static void Create_GA_NewUserHistoryObject(string fbid, string fullname, string gender, string pictureUrl)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(T_GA_NewUserHistory_Columns.fbid, fbid);
        parameters.Add(T_GA_NewUserHistory_Columns.full_name, fullname);
        parameters.Add(T_GA_NewUserHistory_Columns.gender, gender);
        parameters.Add(T_GA_NewUserHistory_Columns.pictureUrl, pictureUrl);

        BaasBoxRestHelper.Instance.CreateRecord(T_GA_NewUserHistory, parameters, null);
    }

    /// <summary>
    /// One record links the referring fbid to the referred one and stores profile fields of the
    /// referred user only.
    /// </summary>
    public static void Create_GA_ReferUserHistoryObject(string refer_type, string fbid_refer_from, string fbid_refer_to, string to_fullname, string to_gender, string to_pictureUrl)
    {
        Dictionary<string,object> parameters = new Dictionary<string,object>();
        parameters.Add(T_GA_ReferUserHistory_Columns.refer_type,refer_type);
        parameters.Add(T_GA_ReferUserHistory_Columns.fbid_refer_from,fbid_refer_from);
        parameters.Add(T_GA_ReferUserHistory_Columns.fbid_refer_to,fbid_refer_to);
        parameters.Add(T_GA_ReferUserHistory_Columns.to_full_name, to_fullname);
        parameters.Add(T_GA_ReferUserHistory_Columns.to_gender, to_gender);
        parameters.Add(T_GA_ReferUserHistory_Columns.to_pictureUrl,to_pictureUrl);

        BaasBoxRestHelper.Instance.CreateRecord(T_GA_ReferUserHistory, parameters, null);
    }

    /// <summary>
    /// Uses T_GA_DeeplinkHistory, whose value is "GA_DeepLinkHistory", together with the columns
    /// from T_GA_DeepLinkHistory_Columns.
    /// </summary>
    public static void Create_GA_DeepLinkHistoryObject(string link, string fbid, string fullname, string gender, string pictureUrl)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(T_GA_DeepLinkHistory_Columns.link,link);
        parameters.Add(T_GA_DeepLinkHistory_Columns.fbid, fbid);
        parameters.Add(T_GA_DeepLinkHistory_Columns.full_name, fullname);
        parameters.Add(T_GA_DeepLinkHistory_Columns.gender, gender);
        parameters.Add(T_GA_DeepLinkHistory_Columns.pictureUrl, pictureUrl);

        BaasBoxRestHelper.Instance.CreateRecord(T_GA_DeeplinkHistory, parameters, null);
    }

    // GA_UserOpenFeedDialogHistory
    public static class T_GA_UserOpenFeedDialogHistory_Columns
    {
        /// <summary>
        /// The share-window and feed-history classes below repeat this column set unchanged, so
        /// each class must be edited separately to keep them alike.
        /// </summary>
        public static string fbid = "fbid";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
        public static string feed_type = "feed_type";
        public static string ui_type = "ui_type";
    }

    // GA_ShareWindowShowHistory
    public static class T_GA_ShareWindowShowHistory_Columns
    {
        public static string fbid = "fbid";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
        public static string feed_type = "feed_type";
        public static string ui_type = "ui_type";
    }

    // GA_UserFeedHistory
    public static class T_GA_UserFeedHistory_Columns
    {
        public static string fbid = "fbid";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
        public static string feed_type = "feed_type";
        public static string ui_type = "ui_type";
    }


    // GA_PushNotificationClickHistory
    public static class T_GA_PushNotificationClickHistory_Columns
    {
        /// <summary>
        /// Apart from ref_message and platform, these are the same identity column names used by
        /// most classes here.
        /// </summary>
        public static string fbid = "fbid";
        public static string ref_message = "ref_message";
        public static string platform = "platform";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
    }

    // GA_UserFeedSummary
    public static class T_GA_UserFeedSummary_Columns
    {
        public static string fbid = "fbid";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
        /// <summary>
        /// Summary columns hold per-user totals; no helper in this class writes them.
        /// </summary>
        public static string total_post = "total_post";
        public static string total_invite = "total_invite";
        public static string total_request = "total_request";
        public static string total_open_feed_dialog = "total_open_feed_dialog";
        public static string total_referred_friends = "total_referred_friends";
    }

    // GA_NewUserHistory
     
    public static class T_GA_NewUserHistory_Columns
    {
        public static string fbid = "fbid";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
    }

    public static class T_GA_ReferUserHistory_Columns
    {
        public static string refer_type = "refer_type";
        public static string fbid_refer_from = "fbid_refer_from";
        public static string fbid_refer_to = "fbid_refer_to";
        /// <summary>
        /// The stored names differ from the field names: to_full_name writes "refer_to_fullname",
        /// and the same holds for gender and pictureUrl.
        /// </summary>
        public static string to_full_name = "refer_to_fullname";
        public static string to_gender = "refer_to_gender";
        public static string to_pictureUrl = "refer_to_pictureUrl";
    }

    public static class T_GA_DeepLinkHistory_Columns
    {
        public static string link = "link";
        public static string fbid = "fbid";
        public static string full_name = "full_name";
        public static string gender = "gender";
        public static string pictureUrl = "pictureUrl";
    }


    public static class T_GA_NewUserGrowthSummary_Columns
    {
        /// <summary>
        /// Growth summary columns; no helper in this class writes them.
        /// </summary>
        public static string join_date = "join_date";
        public static string total_new_users = "total_new_users";
        public static string total_refer_users = "total_refer_users";
    }
}
