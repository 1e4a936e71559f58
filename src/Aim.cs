/*
 * Places aim-dot sprites along the owning Tank's predicted shot. Start activates as many child
 * sprites as the Tank's precision. While power is above 1, Update moves the dots onto
 * FireUpRocket's projection; otherwise it parks them all at local (0, 0, 1).
 */
using UnityEngine;
using System.Collections.Generic;

public class Aim : MonoBehaviour {

    public FireUpRocket fireup;
    public SpriteRenderer[] points;

    private void Start()
    {
        points = GetComponentsInChildren<SpriteRenderer>(true);
        int i = 0;
        foreach (var s in points)
        {
            if (i < transform.root.GetComponent<Tank>().precision)
            {
                s.gameObject.SetActive(true);
                i++;
            }
        }
        fireup = transform.parent.GetComponentInChildren<FireUpRocket>();
    }

    private void Update()
    {
        if (transform.root.GetComponent<Tank>().power > 1)
        {
            if (!Weapons.instance.isMultiplayer && GameManager.instance.tutorial)
                if (TutorialShow.instance.index == 1)
                    TutorialShow.instance.Close();
            List<Vector2> pos = new List<Vector2>();
            pos.AddRange(fireup.GetProjectionPoints());
            for (int i = 0; i < points.Length; i++)
            {
                // Projection points are relative to the launcher, so its position is added; dot i
                // uses point 2i, e.g. dot 3 takes point 6, so the path needs at least 2i + 1
                // points.
                points[i].transform.position = (Vector3)pos[i * 2] + fireup.transform.position;
            }
        }
        else
        {
            Reset();
        }
    }
    private void Reset()
    {
        foreach (var s in points)
        {
            if (s.transform.localPosition != Vector3.forward)
                s.transform.localPosition = Vector3.forward;
        }
    }
}
