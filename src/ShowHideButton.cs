/*
 * Toggles groups of objects. OnClick plays sound 0, activates show, deactivates hide, then reruns
 * OnEnable on every FadeTank under this root. Show and Hide each do one half, without sound or
 * refresh.
 */
using UnityEngine;

public class ShowHideButton : MonoBehaviour {

    public GameObject[] show;
    public GameObject[] hide;
	public void OnClick()
    {
        SoundManager.Play(0);
        foreach(GameObject g in show)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in hide)
        {
            g.SetActive(false);
        }

        // SetActive(true) on an already active object does not fire OnEnable, so FadeTank is
        // refreshed by hand.
        foreach(FadeTank f in transform.root.GetComponentsInChildren<FadeTank>())
        {
            f.OnEnable();
        }
    }

    public void Show()
    {
        foreach (GameObject g in show)
        {
            g.SetActive(true);
        }
    }

    public void Hide()
    {
        foreach (GameObject g in hide)
        {
            g.SetActive(false);
        }  
    }
}
