/*
 * Carousel of entries 0 to maxSelected. Next moves the scroll object 150 local units per step with
 * LeanTween and refreshes the stats icons from a table of three icon indices per entry. SetTo and
 * OnEnable reuse Next with a relative step, and Start reads the scroll's starting x before the
 * first move.
 */
using UnityEngine;
using UnityEngine.UI;

public class Select : MonoBehaviour {

    public float position = 0;
    public GameObject scroll;

    public int selectedIndex;
    public int maxSelected = 5;
    public Image[] stats;
    public Sprite[] statsSprites;
    /// <summary>
    /// Read as selectedIndex * 3 + i, so each entry owns three consecutive slots and stats should
    /// hold at most three images.
    /// </summary>
    private int[] statsPerSelected = new int[] { 0, 1, 1, 0, 2, 2, 3, 0, 1, 2, 2, 2, 1, 3, 3};
    public int startDir;
    public bool hasRnd;
	// Use this for initialization
	void Start () {
        if (hasRnd)
        {
            // The three leading zeros shift every entry along by one, making room for an extra
            // first entry.
            statsPerSelected = new int[] { 0,0,0, 0, 1, 1, 0, 2, 2, 3, 0, 1, 2, 2, 2, 1, 3, 3 };
        }

        position = scroll.transform.localPosition.x;
        for (int i = 0; i < stats.Length; i++)
        {
            stats[i].sprite = statsSprites[statsPerSelected[selectedIndex * 3 + i]];
        }
        OnEnable();
    }

	public void Next(int direction)
    {
        // A move is refused only when already at 0 going back or at maxSelected going forward.
        if((selectedIndex > 0 && direction < 0) || (selectedIndex < maxSelected && direction > 0))
        {
            // Moving forward shifts the scroll left: from position 0, Next(2) targets -300.
            position -= 150 * direction;
            LeanTween.moveLocalX(scroll, position, 0.5f);
            selectedIndex += direction;
            for (int i = 0; i < stats.Length; i++)
            {
                stats[i].sprite = statsSprites[statsPerSelected[selectedIndex * 3 + i]];
            }
        }
    }

    public void SetTo(int index)
    {
        Next(index - selectedIndex);
    }

    void OnEnable()
    {
        // position stays 0 until Start reads the scroll, which skips the enable before Start;
        // Start then calls this itself to jump to startDir.
        if (position != 0) Next(startDir - selectedIndex);
    }

    void OnDisable()
    {
      
    }
}
