/*
 * Plays the click sound and sets LoginMaster.jumpToMP when the target is the menu scene. It then
 * disconnects from Photon if connected and loads the named scene.
 */
using ExitGames.Client.Photon;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpenSceneButton : MonoBehaviour
{
    public string scene;

    public void OnClick()
    {
        SoundManager.Play(0);
        // ToUpper makes the menu check ignore letter case.
        if (scene.ToUpper() == "MENU")
        {
            LoginMaster.jumpToMP = true;
        }
        if (PhotonNetwork.connected)
            PhotonNetwork.Disconnect();
        Application.LoadLevel(scene);
    }
}
