/*
 * Holds a public hasInternet flag that this class itself never assigns.
 */
using UnityEngine;
using System.Net.NetworkInformation;

public class CheckForConnection : MonoBehaviour {

    public bool hasInternet;
}
