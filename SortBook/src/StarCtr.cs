/*
 * Shows a 0–5 star rating: at level 3, stars 0–2 get the lit sprite and 3–4 the gray one; stars
 * needs at least five entries.
 */
using UnityEngine;

public class StarCtr : MonoBehaviour
{
    [SerializeField] SpriteRenderer[] stars;
    [SerializeField] Sprite star, grayStar;

    public void SetStarLevel(int starlevel)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < starlevel)
                stars[i].sprite = star;
            else
                stars[i].sprite = grayStar;
        }
    }
}
