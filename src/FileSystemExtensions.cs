/*
 * Declares a class whose only members are empty Start and Update methods.
 */
using UnityEngine;

public class FileSystemExtensions {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
