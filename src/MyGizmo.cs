/*
 * Draws a sphere of the set colour and radius at the object's position.
 */
using UnityEngine;

public class MyGizmo : MonoBehaviour 
{
	public Color _Color = Color.red;
	public float _radius = 0.03f;
	
	void OnDrawGizmos()
	{
		Gizmos.color = _Color;
		
		// Draw a sphere
		Gizmos.DrawSphere(transform.position, _radius);
	}
}
