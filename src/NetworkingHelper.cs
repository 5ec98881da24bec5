/*
 * Logs each networking event at a level picked from its text, then hands it to every subscriber of
 * OnNetworkingEvent on the main thread. Each handler is called on its own, so one that throws
 * cannot stop the rest.
 */
using System;

public static class NetworkingHelper
{
    public delegate void OnNetworkingEventDelegate(NetworkingEvent networkingEvent);
    public static event OnNetworkingEventDelegate OnNetworkingEvent;

    public static void InvokeNetworkingEvent(NetworkingEvent networkingEvent)
    {
        // "Success" is tested before "Failed", so an event whose text contains both words is
        // logged as verbose.
        if (networkingEvent.ToString().Contains("Success"))
        {
            Logger.LogVerbose("InvokeNetworkingEvent: " + networkingEvent);
        }
        else if (networkingEvent.ToString().Contains("Failed"))
        {
            Logger.LogError("InvokeNetworkingEvent: " + networkingEvent);
        }
        else
        {
            Logger.Log("InvokeNetworkingEvent: " + networkingEvent);
        }

        if (OnNetworkingEvent != null)
        {
            ExecuteTimer.ExecuteInMainThread(() =>
            {
                // Checked again because subscribers may unsubscribe between queuing this action
                // and its run on the main thread.
                if (OnNetworkingEvent == null)
                {
                    return;
                }
                foreach (var item in OnNetworkingEvent.GetInvocationList())
                {
                    try
                    {
                        ((OnNetworkingEventDelegate)item)(networkingEvent);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWarning(ex);
                    }
                }
            });
        }
    }
}
