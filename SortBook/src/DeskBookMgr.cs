/*
 * Lays out and fills the row of desk books for the current day. Init stores the slide-in callback
 * and has Arrange position one slot per level. It then draws random person names and initializes
 * only the books from the player's current level onward, recording those names in
 * Context.CurPeopleNames in the same order. Arrange schedules interactiveStartBtn, which enables
 * the start button and then fires the stored callback once the slide-in should be over.
 */
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeskBookMgr : MonoBehaviour
{
    [SerializeField] DeskBook[] books;
    readonly float offset = 3;

    private Action slideInAnimEndCallBack;

    public void  Init(BigLevel curDay,bool _withAnimate = false, Action endAnim = null)
    {
        int maxLevel = curDay.levels.Count;
        
        int startIndex = SaveData.playerData.CurDayLevel - 1;//總共有5本書，如果已經挑選過的書就不用顯示出來了

        slideInAnimEndCallBack = endAnim;
        Arrange(maxLevel, _withAnimate);
        Context.CurPeopleNames.Clear();
        List <LocalizedString> names = Helper.RandomFromList(PeopleNameSet.Instance._Names, maxLevel);//給 maxLevel 次名子，對應大關內的小關數量

        int nameIdx = 0;//顯示名子的 編號(0 = 第一個名子)
        for (int i = startIndex; i < maxLevel; i++)
        {
            var level = curDay.levels[i];

            var book = level.bookUIData[0];
            int groupCount = level.bookUIData.Count;
            int totalAmount = level.TotalAmount;
            int difficulty = Context.GetDifficulty(book.bookModel, groupCount, totalAmount);
            // Names are used from index 0 even when startIndex is above 0, so CurPeopleNames[0]
            // always belongs to the player's current level.
            var name = names[nameIdx];
            Context.CurPeopleNames.Add(name);
            books[i].gameObject.SetActive(false);
            
                books[i].Init(name, difficulty, SaveData.playerData.CurDayLevel == (i + 1));
            nameIdx += 1;
        }
    }

    private void Arrange(int amount,bool _withAnimate)
    {
        // Centres the row on 0: with 5 books, startPoint = -(4)*3*0.5 = -6, which gives X
        // positions -6, -3, 0, 3, 6.
        float startPoint = -(amount - 1) * offset * 0.5f;

        for (int i = 0; i < amount; i++)
        {

            if (_withAnimate)
            {
                float endPoint = startPoint + i * offset;
                books[i].transform.localPosition = new Vector3(startPoint + i * offset+20, 1.7f, 0);
                books[i].transform.DOLocalMoveX(endPoint, 1.1f).SetEase(Ease.InOutCirc).SetDelay(i * 0.2f) ;
            }
            else
                books[i].transform.localPosition = new Vector3(startPoint + i * offset, 1.7f, 0);
        }
        // The last book starts at (amount-1)*0.2s and moves for 1.1s, so 5 books finish at 1.9s
        // and the call comes at 2s. Invoke looks the method up by name, and the call is scheduled
        // even without animation.
        Invoke("interactiveStartBtn", amount*0.2f + 1);
        
    }

    internal void NoneBook()
    {
        int count = books.Length;
        for (int i = 0; i < count; i++)
        {
            books[i].gameObject.SetActive(false);
            
        }
    }

    void interactiveStartBtn()
    {
        SortBook.UIRoot.Instance.InteractiveStartBtn(true);
        if(slideInAnimEndCallBack != null)
            slideInAnimEndCallBack();

        
    }
}
