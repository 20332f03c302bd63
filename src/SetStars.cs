/*
 * Sets a star sprite for a rating: 1, 2 or 3 picks stars[0] to stars[2], and any other value
 * leaves the sprite unchanged.
 */
using UnityEngine;

public class SetStars : MonoBehaviour {
    public Sprite[] stars;
    public void SetLevelStars (int i)
    {
        if (i == 1)
        {
            GetComponent<UnityEngine.UI.Image>().sprite = stars[0];
        }
        else if (i == 2)
        {
            GetComponent<UnityEngine.UI.Image>().sprite = stars[1];
        }
        else if (i == 3)
        {
            GetComponent<UnityEngine.UI.Image>().sprite = stars[2];
        }

    }
}
