/*
 * A BookUIData subtype with no added members, created from its own asset menu entry.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/ReferenceBookData", fileName = "ReferenceBookData", order = 0)]
public class ReferenceBookData : BookUIData
{   

}
