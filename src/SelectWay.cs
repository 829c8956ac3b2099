using System.Collections.Generic;
using UnityEngine;


public class SelectWay : MonoBehaviour {

	public Ways		ways_Stone;
	public List<Stone> stoneList;
	
	// Use this for initialization
	void Start () {
		// Both collections start empty each time the component starts.
		ways_Stone = new Ways();
		stoneList = new List<Stone>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
