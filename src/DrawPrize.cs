/*
 * On enable, writes the shared video prize, also paid by AddGoldPreHour, into every child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawPrize : MonoBehaviour
{
    public static int prize = 15;
    private void OnEnable()
    {
        foreach (Text t in GetComponentsInChildren<Text>())
        {
			t.text = "¢" + prize.ToString ();
        }
    }
}
