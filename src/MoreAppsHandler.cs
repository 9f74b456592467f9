using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the data of one item of the more-apps list.
/// </summary>
public class MoreAppsHandler
{
	public class ItemContainer
	{
		public Sprite sprite;
		public string appName;
		public UnityAction btnAction;
	}
}
