/*
 * Maps Escape to this object's ShowHideButton or OpenSceneButton, or else quits the app. The
 * static shop flag is true while a shop button is enabled, and only buttons whose shopButton
 * equals it react, so other back buttons ignore Escape while the shop is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour
{
    public static bool shop;
    public bool shopButton = false;

    private void OnEnable()
    {
        if (shopButton)
            shop = true;
    }
    private void OnDisable()
    {
        if (shopButton)
            shop = false;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && shop == shopButton)
        {
            if (GetComponent<ShowHideButton>())
                GetComponent<ShowHideButton>().OnClick();
            else if (GetComponent<OpenSceneButton>())
                GetComponent<OpenSceneButton>().OnClick();
            else
            {
                SoundManager.Play(0);
                Application.Quit();
            }
        }
    }
    public void OnClick()
    {
        SoundManager.Play(0);
        Application.Quit();
    }
}
