using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its object on the minimap with an Image it creates under the marker group.
/// </summary>
[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour
{
	public Sprite markerSprite;
	public float markerSize = 15.0f;

	public Image MarkerImage { get; private set; }

	private MapCanvasController _map;

	void Start()
	{
		_map = FindObjectOfType<MapCanvasController>();

		GameObject go = new GameObject("Marker");
		MarkerImage = go.AddComponent<Image>();
		MarkerImage.sprite = markerSprite;
		MarkerImage.rectTransform.sizeDelta = new Vector2(markerSize, markerSize);
		MarkerImage.rectTransform.SetParent(_map.markerGroup.MarkerGroupRect, false);
	}

	void LateUpdate()
	{
		if (MarkerImage)
		{
			MarkerImage.rectTransform.localPosition = _map.getMarkerPosition(transform.position);
		}
	}
}
