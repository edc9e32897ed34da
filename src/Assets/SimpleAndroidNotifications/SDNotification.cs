/// <summary>
/// Declares enumerations for notification options: a time unit starting at None, three execute
/// modes and twenty icon choices.
/// </summary>
public enum SDNotification
{
    None, Seconds, Minutes, Hours, Days
}

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationExecuteMode
    {
        Inexact, Exact, ExactAndAllowWhileIdle
    }

    public enum NotificationIcon
    {
	    /// <summary>
	    /// Icons are numbered 0 to 19 by position.
	    /// </summary>
	    Bell,
	    Biohazard,
	    Clock,
	    Cloud,
	    Coin,
	    Crown,
	    Diamond,
	    Dollar,
	    Event,
	    Gear,
	    Heart,
	    Message,
	    Power,
	    Return,
	    Save,
	    Search,
	    Skull,
	    Star,
	    Sync,
	    Wrench
    }
}
