/*
 * Turns horizontal pointer drags into steps of the nearest ancestor Select. While dragging, each
 * move of more than sensetivity pixels from the anchor calls Next and resets the anchor, so one
 * long drag can step several times. OnDragStart and OnDragEnd bracket the tracking.
 */
using UnityEngine;
public class ScrollDrag : MonoBehaviour
{
    public bool isDraging;
    public Select select;

    Vector2 begin;
    Vector2 cur;
    float sensetivity = 200f;

    // Use this for initialization
    void Start()
    {
        // Threshold becomes 12% of the main camera's pixel width, replacing the 200 default; a
        // 1080-pixel-wide view gives 129.6.
        sensetivity = Camera.main.ViewportToScreenPoint(Vector3.one * 0.12f).x;
        Debug.Log(sensetivity);
        Transform t = this.transform;
        // Walks up until a parent holds a Select; with no such ancestor t.parent becomes null and
        // this throws.
        while (!t.parent.GetComponent<Select>())
        {
            t = t.parent;
        }
        select = t.parent.GetComponent<Select>();

    }

    // Update is called once per frame
    void Update()
    {
        if (!isDraging) return;

        cur = Input.mousePosition;

        // Dragging left past the threshold steps forward and dragging right steps back.
        if (begin.x > cur.x + sensetivity)
        {
            select.Next(1);
            begin = Input.mousePosition;
        }

        if (begin.x < cur.x - sensetivity)
        {
            select.Next(-1);
            begin = Input.mousePosition;
        }

    }

    public void OnDragEnd()
    {
        isDraging = false;
    }

    public void OnDragStart()
    {
        begin = Input.mousePosition;
        isDraging = true;
    }
}
