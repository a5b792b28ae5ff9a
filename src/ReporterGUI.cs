/*
 * Forwards every OnGUI pass to the sibling Reporter component for drawing.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour
{
	Reporter reporter;

	void Awake ()
	{
		reporter = this.gameObject.GetComponent<Reporter>();
	}

	void OnGUI ()
	{
		reporter.OnGUIDraw();
	}
}
