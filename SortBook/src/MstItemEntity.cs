/*
 * Defines one item row (id, name, price, sale flag, rate, category) and a ScriptableObject, tagged
 * ExcelAsset, that holds the list of rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MstItemEntity
{
    public int id;
    public string name;
    public int price;
    public bool isNotForSale;
    public float rate;
    public MstItemCategory category;
}
[ExcelAsset]
public class MstItems: ScriptableObject
{
    public List<MstItemEntity> Entities;
}
