using GA.API;
using UnityEngine;
#if UNITY_ANDROID
using GA_MiniJSON;
#endif

public class GAHelper
{
    public static void FacebookPayment(FBResult fbResult)
    {
        GA_FacebookSDK.FacebookPayment(fbResult);
    }

    public static void NewEvent(string eventName, string currency, int amount)
    {
        Business.NewEvent(eventName, currency, amount);
    }

    public static void NewEvent(string eventName)
    {
        Design.NewEvent(eventName);
    }

    public static void NewErrorEvent(GA_Error.SeverityType severity, string message)
    {
        Error.NewErrorEvent(severity, message);
    }
}
