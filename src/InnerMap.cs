using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caches its RectTransform and reports a radius that fits inside the map rect.
/// </summary>
[RequireComponent(typeof(Image))]
[AddComponentMenu("MiniMap/Inner map")]
public class InnerMap : MonoBehaviour
{
	private RectTransform _innerMapRect;

	public RectTransform InnerMapRect
	{
		get
		{
			if (!_innerMapRect)
			{
				_innerMapRect = GetComponent<RectTransform>();				
			}
			return _innerMapRect;
		}
	}

	/// <summary>
	/// Corner 0 is bottom-left relative to the pivot. With a centred pivot, a 200x150 rect gives
	/// (-100,-75), so the radius is 75.
	/// </summary>
	public float getMapRadius()
	{
		Vector3[] worldCorner = new Vector3[4];
		InnerMapRect.GetLocalCorners(worldCorner);		
		
		float rad;
		
		if (Mathf.Abs(worldCorner[0].x) < Mathf.Abs(worldCorner[0].y))
		{			
			rad = Mathf.Abs(worldCorner[0].x);
		}
		else
		{
			rad = Mathf.Abs(worldCorner[0].y);			
		}
		
		return rad;
	}
}
