/*
 * Writes the current date and time into the attached Text whenever editor gizmos draw.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Version : MonoBehaviour {

	void OnDrawGizmos () {
		GetComponent<Text>().text=DateTime.Now.ToString();
	}

	void Update(){

	}
}
