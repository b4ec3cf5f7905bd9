using System.Collections.Generic;
using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// Delivers a notification as a call of the method of the same name on each observer of it
	/// that is still alive.
	/// </summary>
	public class NotificationCentre : SingletonAuto<NotificationCentre>
	{
		private List<KeyValuePair<Component, string>> observers = new List<KeyValuePair<Component, string>>();

		public void AddObserver(Component observer, string name)
		{
			this.observers.Add(new KeyValuePair<Component, string>(observer, name));
		}

		public void PostNotification(string name)
		{
			foreach (KeyValuePair<Component, string> observer in this.observers.ToArray())
			{
				if (observer.Value == name && observer.Key != null)
				{
					observer.Key.gameObject.SendMessage(name);
				}
			}
		}
	}
}
