// Stand-in for Pushwoosh's PushwooshNotificationService (push notifications): the device's push id, token and
// type as plain settings a test may change.
public class PushwooshNotificationService
{
    public static string hwid { get; set; } = "local-push-hwid";
    public static string hwtoken { get; set; } = "local-push-token";
    public static string hwtype { get; set; } = "Android";
}
