// Stand-in for UTNotifications: scheduled local notifications are delivered, once each, when their time (DateTime.Now) comes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
	public class ReceivedNotification
	{
		public string title;
		public string text;
		public int id;
	}

	public class Manager
	{
		public static Manager Instance { get; } = new Manager();

		public event Action<IList<ReceivedNotification>> OnNotificationsReceived;
		public event Action<ReceivedNotification> OnNotificationClicked;

		readonly List<(DateTime at, ReceivedNotification notification)> scheduled = new List<(DateTime, ReceivedNotification)>();
		NotificationPoller poller;

		/// <summary>
		/// The argument is ignored and only polling starts; UTNotifications uses it to decide
		/// whether received notifications reach OnNotificationsReceived.
		/// </summary>
		public void Initialize(bool willHandleReceivedNotifications)
		{
			if (!poller)
			{
				GameObject go = new GameObject("[UTNotifications]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				poller = go.AddComponent<NotificationPoller>();
			}
		}

		// A new notification replaces a scheduled one with the same id, as on the device.
		public void ScheduleNotification(DateTime triggerAt, string title, string text, int id, IDictionary<string, string> userData, string profile)
		{
			scheduled.RemoveAll(s => s.notification.id == id);
			scheduled.Add((triggerAt, new ReceivedNotification { title = title, text = text, id = id }));
			Debug.Log("Notification " + id + " scheduled for " + triggerAt + ": " + title + " - " + text);
		}

		internal void DeliverDue()
		{
			DateTime now = DateTime.Now;
			List<ReceivedNotification> due = scheduled.FindAll(s => s.at <= now).ConvertAll(s => s.notification);
			if (due.Count == 0)
				return;
			scheduled.RemoveAll(s => s.at <= now);
			OnNotificationsReceived?.Invoke(due);
		}
	}

	class NotificationPoller : MonoBehaviour
	{
		void Update()
		{
			Manager.Instance.DeliverDue();
		}
	}
}
