using UnityEngine;
using System.Collections;

/// <summary>
/// Turns its object about z by angle degrees over time seconds, slowing to a stop, then runs
/// FinishDone.
/// </summary>
public class SpinWheel : MonoBehaviour
{
	public delegate void FinishDelegate();

	public float angle;
	public float time = 4f;

	public FinishDelegate FinishDone;

	public void Spin()
	{
		StartCoroutine(spin());
	}

	IEnumerator spin()
	{
		float start = transform.eulerAngles.z;
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			float k = 1f - Mathf.Pow(1f - t / time, 3f);
			transform.eulerAngles = new Vector3(0, 0, start + angle * k);
			yield return null;
		}
		transform.eulerAngles = new Vector3(0, 0, start + angle);
		if (FinishDone != null)
		{
			FinishDone();
		}
	}
}
