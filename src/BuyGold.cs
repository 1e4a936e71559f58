/*
 * Adds the configured value to Player.gold on each click.
 */
using UnityEngine;

public class BuyGold : MonoBehaviour
{
    public int value; //gold prize

    public void Click()
    {
        Player.gold += value;
    }
}
