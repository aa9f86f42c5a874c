/*
 * Serializable rows: a book's name and title, and a country's name, area and icon.
 */
using System;
using UnityEngine;

[Serializable]
public class BookInfoEntity
{
    public string Name;
    public string Title;
}

[Serializable]
public class CountryEntity
{
    public string Name;
    public int Area;
    public Sprite Icon;
}
