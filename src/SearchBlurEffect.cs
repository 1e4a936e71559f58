using UnityEngine;

public class SearchBlurEffect : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // A negative speed plays the "matchmaking" clip backwards at twice the normal rate.
        GetComponent<Animation>()["matchmaking"].speed = -2;
    }
}
