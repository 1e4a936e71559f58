/*
 * Each frame, shows the multiplayer button only when Player.CheckForMultiplayer passes. When the
 * selected tank changes, it shows shopButton if that tank isn't owned.
 */
using UnityEngine;

public class MultiplayerStartChecker : MonoBehaviour
{
    /// <summary>
    /// Starts at 0, so if tank 0 is selected at start the shop button keeps its initial state until
    /// the selection changes.
    /// </summary>
    private int selectedTank;
    public GameObject button;
    public GameObject shopButton;

    void Update()
    {
        if (button.activeSelf != Player.CheckForMultiplayer())
        {
            button.SetActive(Player.CheckForMultiplayer());
        }
        if (selectedTank != Tank.selected1)
        {
            selectedTank = Tank.selected1;
            shopButton.SetActive(!(PlayerPrefs.GetInt("ownedt" + Tank.selected1.ToString()) == 1));
        }
    }
}
