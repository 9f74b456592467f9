/*
 * Gives a minimap Image's radius as the smaller of its pivot's distances to the left and bottom
 * edges, with the RectTransform looked up once and cached.
 */
using UnityEngine;
using UnityEngine.UI;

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

	public float getMapRadius()
	{
		Vector3[] localCorners = new Vector3[4];
		InnerMapRect.GetLocalCorners(localCorners);		
		
		float rad;
		
		// Example: a bottom-left corner at (-80, -60) gives a radius of 60, so a non-square map
		// uses its nearer edge.
		if (Mathf.Abs(localCorners[0].x) < Mathf.Abs(localCorners[0].y))
		{			
			rad = Mathf.Abs(localCorners[0].x);
		}
		else
		{
			rad = Mathf.Abs(localCorners[0].y);			
		}
		
		return rad;
	}
}
