/*
 * Opens the inspector-set link when Click is called.
 */
using UnityEngine;

public class OpenLink : MonoBehaviour
{
    public string link;

    public void Click()
    {
        Application.OpenURL(link);
    }
}
