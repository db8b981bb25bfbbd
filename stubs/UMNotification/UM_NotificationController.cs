// Stand-in for the Ultimate Mobile plug-in's local notifications (UM_NotificationController).
// Nothing reaches a device: it keeps what is scheduled, and cancelling empties it.
using System.Collections.Generic;

public class UM_NotificationController
{
	public static readonly UM_NotificationController Instance = new UM_NotificationController();

	public readonly List<string> scheduled = new List<string>();   // the notifications waiting

	public void CancelAllLocalNotifications() { scheduled.Clear(); }
}
