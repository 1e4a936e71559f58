using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Arrow button for the parent's Select: a click steps it by direction. Every frame the Image is
/// greyed when that direction is at its end (maxSelected for +1, 0 for -1) and white otherwise.
/// </summary>
public class SelectNext : MonoBehaviour
{

    public int direction;
    /// <summary>
    /// Half grey at half alpha marks the arrow unavailable; a click still calls Next, which refuses
    /// the move.
    /// </summary>
    Color disabled = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public void OnClick()
    {
        transform.parent.GetComponent<Select>().Next(direction);
    }

    void Update()
    {
        if (direction == 1)
        {
            if (transform.parent.GetComponent<Select>().selectedIndex == transform.parent.GetComponent<Select>().maxSelected)
            {
                // The color is written only when it differs, so it is not reassigned every frame.
                if (GetComponent<Image>().color != disabled)
                    GetComponent<Image>().color = disabled;
            }
            else if (GetComponent<Image>().color != Color.white)
                GetComponent<Image>().color = Color.white;
        }
        // A direction other than 1 or -1 never changes the color.
        if (direction == -1)
        {
            if (transform.parent.GetComponent<Select>().selectedIndex == 0)
            {
                if (GetComponent<Image>().color != disabled)
                    GetComponent<Image>().color = disabled;
            }
            else if (GetComponent<Image>().color != Color.white)
                GetComponent<Image>().color = Color.white;
        }
    }

}
