/*
 * On enable, tints every child Image white when PlayerPrefs key "ownedt" plus index holds 1, and
 * gray otherwise.
 */
using UnityEngine;

public class FadeTank : MonoBehaviour
{
    public int index;
    public void OnEnable()
    {
        if (PlayerPrefs.GetInt("ownedt" + index.ToString()) == 1)
        {
            foreach (UnityEngine.UI.Image im in GetComponentsInChildren<UnityEngine.UI.Image>())
                im.color = Color.white;
        }
        else
        {
            foreach (UnityEngine.UI.Image im in GetComponentsInChildren<UnityEngine.UI.Image>())
                im.color = Color.gray;
        }
    }
}
