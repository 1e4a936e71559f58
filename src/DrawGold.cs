/*
 * Shows Player.gold in a Text with a white ¢ prefix. Whenever the shown number differs, it tweens
 * toward the current gold over one second at font size 70, and returns to size 46 once the two
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawGold : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Text>().text = "<color='white'>¢</color>" + Player.gold.ToString();
        Player.StartGame();
    }
    void Update()
    {
        if (GibMieSubstring(GetComponent<Text>().text) != Player.gold.ToString() && !LeanTween.isTweening(gameObject))
        {
            Tween();
        }
        else if (GibMieSubstring(GetComponent<Text>().text) == Player.gold.ToString())
            transform.GetComponent<Text>().fontSize = 46;
    }
    private void Tween()
    {
        transform.GetComponent<Text>().fontSize = 70;
        LeanTween.value(gameObject, int.Parse(GibMieSubstring(GetComponent<Text>().text)),
            Player.gold, 1.0f).setOnUpdate((float val) =>
            {
                GetComponent<Text>().text = "<color='white'>¢</color>" + ((int)val).ToString();
            });
    }
    /// <summary>
    /// Strips the color-tagged prefix so the rest can be compared with, or parsed as, the gold
    /// number.
    /// </summary>
    private string GibMieSubstring(string _st)
    {
        return _st.Replace("<color='white'>¢</color>", string.Empty);
    }

}
