/// <summary>
/// The push service's user id, sent with the clan user; empty until a push SDK reports one.
/// </summary>
public static class OneSignalController
{
    public static string onesignal_id = string.Empty;
}
