/*
 * Rotates a UI arrow by setting its RectTransform's world rotation; the RectTransform is looked up
 * once, and an error is logged if there is none.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour
{
	private RectTransform _arrowRect;
	
	public RectTransform ArrowRect
	{
		get
		{
			if (!_arrowRect)
			{
				_arrowRect = GetComponent<RectTransform>();
				if (!_arrowRect)
				{
					Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
				}
			}
			return _arrowRect;
		}
	}
	
	public void rotate(Quaternion quat)
	{		
		ArrowRect.rotation = quat;		
	}
}
