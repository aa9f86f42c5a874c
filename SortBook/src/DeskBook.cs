/*
 * Shows one desk book: a localized order label with the given text, a star rating, and a highlight
 * on the chosen book. It also shows one randomly picked book model from bookObjs, facing front or
 * turned around at random.
 */
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;



public class DeskBook : MonoBehaviour
{
    [SerializeField] private GameObject _light;
    [SerializeField] private StarCtr _star;
    [SerializeField] TextMeshPro info;
    [SerializeField] List<GameObject> bookObjs;

    public void Init(string info, int difficulty, bool choosed)
    {
        gameObject.SetActive(true);
        string format = LocalizationManager.GetTermTranslation("label_order");
        this.info.text = string.Format(format, info);
        _star.SetStarLevel(difficulty);
        _light.SetActive(choosed);

        if (choosed)
            this.info.color = Color.white;//選擇的書會顯示白色文字

        int count = bookObjs.Count;

        for (int i = 0; i < count; i++)　//關掉所有的書
            bookObjs[i].SetActive(false);
        
        
        int n = Random.Range(0, count);//然後在顯示其中一款書
        bookObjs[n].SetActive(true);

        // A 50/50 roll: 0 turns the model 180° about Y, and 1 keeps its default rotation.
        if(Random.Range(0,2) == 0)
             bookObjs[n].transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        else
             bookObjs[n].transform.localRotation = Quaternion.identity;
    }
}
