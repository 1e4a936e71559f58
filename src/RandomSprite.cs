/*
 * On enable, an object with an Image or SpriteRenderer gets a random sprite from sprites, and the
 * Image is used when both exist. Otherwise one of six tilesets is loaded from Resources and each
 * child SpriteRenderer swaps to the sprite with the same index in it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RandomSprite : MonoBehaviour {

    public List<Sprite> sprites;

	void OnEnable () {
        if (GetComponent<SpriteRenderer>() || GetComponent<Image>())
        {
            if (GetComponent<Image>())
                GetComponent<Image>().sprite = sprites[Random.Range(0, sprites.Count)];
            else
                GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Count)];
        }
        else
        {
            // Random.Range on ints excludes the upper bound, so i is 0 to 5 and the folder loaded
            // is tileset_00 to tileset_05.
            int i = Random.Range(0, 6);
            sprites = new List<Sprite>();
            string s = "tileset_0" + i.ToString();
            sprites.AddRange(Resources.LoadAll<Sprite>(s));

            foreach (SpriteRenderer t in GetComponentsInChildren<SpriteRenderer>())
            {
                // The child's current sprite name from its twelfth character on is parsed as the
                // index, so the child keeps its slot but takes the new tileset's art.
                int index = int.Parse(t.sprite.name.Substring(11));
                t.sprite = sprites[index];
            }
        }
	}
}
