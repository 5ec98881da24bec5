/*
 * Records one in-app payment in two backends, using the same column names from Columns for both: a
 * DataObject of class "SelfPaymentRecord" saved through ParseHelper, and a record in the
 * "GA_SelfPaymentRecord" collection created through BaasBoxRestHelper. Both records also carry the
 * running app version. The Parse save is started but not awaited, and the BaasBox call follows at
 * once, so the two writes proceed independently and the caller gets no result from either.
 */
#region Using Directives

using System.Collections.Generic;

using UnityEngine;


#endregion

public class PaymentObjectHelper
{
    /// <summary>
    /// Collection name for the BaasBox copy; the Parse copy uses the class name given to DataObject
    /// below.
    /// </summary>
    public static string T_Payment = "GA_SelfPaymentRecord";

    public static void CreateRemotePaymentObjectBaasBox(PaymentObjectInfo paymentObjectInfo)
    {
        DataObject payment = new DataObject("SelfPaymentRecord");
        payment[Columns.fb_id] = paymentObjectInfo.fb_id;
        payment[Columns.fb_name] = paymentObjectInfo.fb_name;
        payment[Columns.fb_country] = paymentObjectInfo.fb_country;
        payment[Columns.local_user_id] = paymentObjectInfo.local_user_id;
        payment[Columns.platform] = paymentObjectInfo.platform;
        payment[Columns.item_type] = paymentObjectInfo.item_type;
        payment[Columns.item_quantity] = paymentObjectInfo.item_quantity;
        payment[Columns.item_product] = paymentObjectInfo.item_product;
        payment[Columns.trans_amount] = paymentObjectInfo.trans_amount;
        payment[Columns.trans_currency] = paymentObjectInfo.trans_currency;
        payment[Columns.trans_time_created] = paymentObjectInfo.trans_time_created;
        // The version is read from Global at call time rather than taken from PaymentObjectInfo.
        payment[Columns.GAVersion] = Global.Version.AppVersion;

        ParseHelper.SaveParseObjectAsync(payment).ContinueWith(task =>
        {
            // Only a completed save that was neither cancelled nor faulted is logged; a failed
            // save produces no message here.
            if (!task.IsCanceled && !task.IsFaulted && task.IsCompleted)
            {
                Debug.Log("Create a new SelfPaymentRecord in Parse.com successfully!");

            }
        });

        // Dictionary.Add throws on a repeated key; each Columns value is distinct, so every entry
        // below is new.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add(Columns.fb_id, paymentObjectInfo.fb_id);
        parameters.Add(Columns.fb_name, paymentObjectInfo.fb_name);
        parameters.Add(Columns.fb_country, paymentObjectInfo.fb_country);
        parameters.Add(Columns.local_user_id, paymentObjectInfo.local_user_id);
        parameters.Add(Columns.platform, paymentObjectInfo.platform);
        parameters.Add(Columns.item_type, paymentObjectInfo.item_type);
        parameters.Add(Columns.item_quantity, paymentObjectInfo.item_quantity);
        parameters.Add(Columns.item_product, paymentObjectInfo.item_product);
        parameters.Add(Columns.trans_amount, paymentObjectInfo.trans_amount);
        parameters.Add(Columns.trans_currency, paymentObjectInfo.trans_currency);
        parameters.Add(Columns.trans_time_created, paymentObjectInfo.trans_time_created);
        parameters.Add(Columns.GAVersion, Global.Version.AppVersion);

        BaasBoxRestHelper.Instance.CreateRecord(T_Payment, parameters, null);
    }

    /// <summary>
    /// Every value is a string, including quantity and amount, so the caller formats numbers before
    /// filling it in; because this is a struct, it is copied when passed in.
    /// </summary>
    public struct PaymentObjectInfo {
        public string fb_id { get; set; } 
        public string fb_name { get; set; }
        public string fb_country { get; set; }
        public string local_user_id { get; set; }
        public string platform { get; set; }
        public string item_type { get; set; }
        public string item_product { get; set; }
        public string item_quantity { get; set; }
        public string trans_currency { get; set; }
        public string trans_amount { get; set; }
        public string trans_time_created { get; set; }

    }

    /// <summary>
    /// Each field's value matches its name, and both writes use these values as keys, so changing a
    /// value renames the stored column in both backends.
    /// </summary>
    public static class Columns
    {
        public static string fb_id = "fb_id";
        public static string fb_name = "fb_name";
        public static string fb_country = "fb_country";
        public static string local_user_id = "local_user_id";
        public static string platform = "platform";
        public static string item_type = "item_type";
        public static string item_product = "item_product";
        public static string item_quantity = "item_quantity";
        public static string trans_currency = "trans_currency";
        public static string trans_amount = "trans_amount";
        public static string trans_time_created = "trans_time_created";
        public static string GAVersion = "GAVersion";
    }
}
