using UnityEngine;

/// <summary>
/// Holds an index string set on the button in the editor.
/// </summary>
public class MUIButton : MonoBehaviour
{
	public string index;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
