/*
 * Toggles a button group open or closed by tweening its Y scale to 1 or 0 over 0.25 seconds, with
 * opened tracking the state.
 */
using UnityEngine;

public class OpenSoundButtons : MonoBehaviour
{
    public GameObject btnsParent;
    public bool opened;

    public void Click()
    {
        if (opened)
            Close();
        else
            Open();
    }

    void Open()
    {
        LeanTween.scaleY(btnsParent, 1, 0.25f);
        opened = true;
    }

    void Close()
    {
        LeanTween.scaleY(btnsParent, 0, 0.25f);
        opened = false;
    }
}
