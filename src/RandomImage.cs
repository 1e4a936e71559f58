/*
 * Puts a randomly chosen entry of sprites on this object's Image at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomImage : MonoBehaviour {

    public Sprite[] sprites;
    void Start()
    {
        GetComponent<Image>().sprite = sprites[Random.Range(0, sprites.Length)];
    }
}
