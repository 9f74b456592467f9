using UnityEngine;

/// <summary>
/// Moves smoothly to a point behind and above the target and looks at it.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	private float _distance = 10.0f;
	private float _height = 5.0f;
	private float _damping = 3.0f;

	void LateUpdate()
	{
		if (!target)
			return;

		Vector3 wanted = target.position - target.forward * _distance + Vector3.up * _height;
		transform.position = Vector3.Lerp(transform.position, wanted, _damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
