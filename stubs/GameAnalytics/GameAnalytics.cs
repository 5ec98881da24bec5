// Stand-in for GameAnalytics (GA.API, GA_Error, GA_FacebookSDK): records each event in AnalyticsLog.Events and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace GA.API
{
    public class AnalyticsEvent
    {
        public string Kind;
        public string Name;
        public string Currency;
        public int Amount;

        public override string ToString()
        {
            return "GA " + Kind + ": " + Name + (Currency == null ? string.Empty : " " + Currency + " " + Amount);
        }
    }

    public static class AnalyticsLog
    {
        public static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        /// <summary>
        /// Events are only kept in memory and written to the Unity log, where the GameAnalytics SDK
        /// sends them to its servers.
        /// </summary>
        internal static void Add(AnalyticsEvent e)
        {
            Events.Add(e);
            Debug.Log(e.ToString());
        }
    }

    public static class Business
    {
        public static void NewEvent(string eventName, string currency, int amount)
        {
            AnalyticsLog.Add(new AnalyticsEvent { Kind = "Business", Name = eventName, Currency = currency, Amount = amount });
        }
    }

    public static class Design
    {
        public static void NewEvent(string eventName)
        {
            AnalyticsLog.Add(new AnalyticsEvent { Kind = "Design", Name = eventName });
        }
    }

    public static class Error
    {
        public static void NewErrorEvent(GA_Error.SeverityType severity, string message)
        {
            AnalyticsLog.Add(new AnalyticsEvent { Kind = "Error " + severity, Name = message });
        }
    }
}

public class GA_Error
{
    public enum SeverityType
    {
        critical
    }
}

public class GA_FacebookSDK
{
    public static void FacebookPayment(FBResult result)
    {
        GA.API.AnalyticsLog.Add(new GA.API.AnalyticsEvent { Kind = "FacebookPayment", Name = result.Text });
    }
}
