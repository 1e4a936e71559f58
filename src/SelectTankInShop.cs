/*
 * Copies the chosen tank index into the shop carousel's startDir on click.
 */
using UnityEngine;
using UnityEngine.UI;
public class SelectTankInShop : MonoBehaviour {

    public Select shop;
    public Select selected;

    public void Click()
    {
        shop.startDir = selected.selectedIndex;
    }
}
