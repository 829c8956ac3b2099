using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component adds no per-frame work.
/// </summary>
public class ViewTouchZone : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
