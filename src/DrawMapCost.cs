/*
 * On enable, writes ¢ plus the selected map's cost into every child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawMapCost : MonoBehaviour {

    private void OnEnable()
    {
        foreach (Text t in GetComponentsInChildren<Text>())
        {
            t.text = "¢" + SelectMap.Cost();
        }
    }
}
