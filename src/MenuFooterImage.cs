/*
 * Slides the footer image vertically each frame between endPos and startPos. PlayIntro snaps it to
 * endPos height and raises it to startPos; PlayOutro lowers it back. Awake registers the static
 * instance and hides the image. Show and Hide only enable or disable the Image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuFooterImage : MonoBehaviour
{
    public static MenuFooterImage instance;
    Animator anim;
    Image img;

    public Transform startPos;
    public Transform endPos;
    bool goDown;
    bool goUp;

    void Awake()
    {
        instance = GetComponent<MenuFooterImage>();
        anim = GetComponent<Animator>();
        img = GetComponent<Image>();
        Hide();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (goDown)
        {
            // At canvas scale 1 this moves 350 units per second. The parent must hold a Canvas.
            // Movement stops once the target height is passed, so the last step can overshoot by
            // one frame.
            transform.Translate(Vector2.down * 35.0f * transform.parent.GetComponent<Canvas>().scaleFactor * 10.0f * Time.deltaTime);
            if (transform.position.y <= endPos.position.y)
            {
                goDown = false;
            }
        }

        if (goUp)
        {
            transform.Translate(Vector2.up * 35.0f * transform.parent.GetComponent<Canvas>().scaleFactor * 10.0f * Time.deltaTime);
            if (transform.position.y >= startPos.position.y)
            {
                goUp = false;
            }
        }
    }

    public void PlayIntro()
    {
        // Keeps x and z and moves only the height to the lower position.
        transform.position = new Vector3(transform.position.x, endPos.position.y, transform.position.z);

        goUp = true;
        // Clearing the opposite flag keeps the two motions from running in the same frame.
        goDown = false;
    }

    public void PlayOutro()
    {
        goDown = true;
        goUp = false;
    }

    IEnumerator IEPlayIntro()
    {
        anim.SetTrigger("intro");
        yield return null;
    }

    IEnumerator IEPlayOutro()
    {
        anim.SetTrigger("outro");
        yield return null;
    }

    public void Hide()
    {
        img.enabled = false;
    }

    public void Show()
    {
        img.enabled = true;
    }
}
