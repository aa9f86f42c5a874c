/*
 * Book data that adds a NumberType and a list of the Roman numerals Ⅰ to Ⅻ.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BookData/FictionBookData", fileName = "FictionBookData")]
public class FictionBookData : BookUIData
{
    // 改排序题号,以防冲突
    public string[] luoma = new string[] {"Ⅰ","Ⅱ","Ⅲ","Ⅳ","Ⅴ","Ⅵ","Ⅶ","Ⅷ","Ⅸ","Ⅹ","Ⅺ","Ⅻ"};
    public NumberType numberType;
}
