using UnityEngine;

/// <summary>
/// Turns the minimap arrow with the player's heading and maps world positions onto the minimap.
/// </summary>
[AddComponentMenu("MiniMap/Map canvas controller")]
public class MapCanvasController : MonoBehaviour
{
	public Transform playerTransform;
	public InnerMap innerMap;
	public MapArrow mapArrow;
	public MarkerGroup markerGroup;

	// World distance from the player shown at the map's edge.
	public float radius = 50.0f;

	void LateUpdate()
	{
		if (playerTransform)
		{
			mapArrow.rotate(Quaternion.Euler(0.0f, 0.0f, -playerTransform.eulerAngles.y));
		}
	}

	/// <summary>
	/// Offset from the player on x/z, scaled to the map and clamped to its radius.
	/// </summary>
	public Vector2 getMarkerPosition(Vector3 worldPosition)
	{
		float mapRadius = innerMap.getMapRadius();
		Vector2 offset = new Vector2(worldPosition.x - playerTransform.position.x, worldPosition.z - playerTransform.position.z) * (mapRadius / radius);
		return Vector2.ClampMagnitude(offset, mapRadius);
	}
}
