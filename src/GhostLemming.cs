/*
 * Holds scene references for one ghost character: its base object and name label.
 */
using UnityEngine;

public class GhostLemming : MonoBehaviour {
	public GameObject lemmingBase; 
	public UILabel labelGhostName;
}
