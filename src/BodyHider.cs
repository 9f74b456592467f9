using UnityEngine;
using System.Collections;

/// <summary>
/// Hides a dead body a few seconds after death.
/// </summary>
public class BodyHider : MonoBehaviour
{
	public void Activate()
	{
		StartCoroutine(hide());
	}

	IEnumerator hide()
	{
		yield return new WaitForSeconds(5.0f);
		gameObject.SetActive(false);
	}
}
