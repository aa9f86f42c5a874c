/*
 * Shows a difficulty rating as five star images, with the first N lit and the rest gray. N comes
 * from Context.GetDifficulty, given the current level's first book model, its book data count and
 * its total amount. SetStarLevel always writes five entries, so stars needs at least five images.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarUICtr : MonoBehaviour
{
    [SerializeField] private Image[] stars;
    [SerializeField] private Sprite star;
    [SerializeField] private Sprite grayStar;
    // Start is called before the first frame update
    void Start()
    {
        Refesh();
    }

    public void Refesh()
    {
        Level _level = Context.GetCurLevel();
        BookUIData _type= _level.bookUIData[0];

        SetStarLevel(Context.GetDifficulty(_type.bookModel, _level.bookUIData.Count, _level.TotalAmount));
    }

    void SetStarLevel(int starlevel)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i<starlevel)
            {
                stars[i].sprite = star;
            }
            else
            {
                stars[i].sprite = grayStar;
            }
        }
    }
}
