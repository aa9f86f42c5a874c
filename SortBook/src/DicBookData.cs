/*
 * A BookUIData subtype with no added members, created from its own asset menu entry.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/DicBookData", fileName = "DicBookData")]
public class DicBookData : BookUIData
{

}
