/*
 * Exposes this object's RectTransform, fetched once and cached; RequireComponent ensures there is
 * one to fetch.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof(RectTransform))]
public class MarkerGroup : MonoBehaviour
{
	private RectTransform _rectTransform;

	public RectTransform MarkerGroupRect
	{
		get
		{
			if (!_rectTransform)
			{
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
}
