/*
 * Book data that adds a NumberType setting to the shared cover data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/ComicBookData", fileName = "ComicBookData")]
public class ComicBookData : BookUIData
{
    public NumberType numberType;
}
