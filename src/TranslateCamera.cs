using System.Collections;
using UnityEngine;

public class TranslateCamera: MonoBehaviour {
	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void GoToObject(Transform _Target)
	{
		StartCoroutine(TranslationCamera(_Target));
	}

	IEnumerator TranslationCamera(Transform _Target)
	{
		while (Vector3.Distance(transform.position, _Target.position) > .1f)
		{
			yield return null;
			// Moves a share of the remaining gap each frame, so it slows near the target and stops
			// within 0.1.
			transform.position += (_Target.position - transform.position) * Time.deltaTime;
		}
	}
}
