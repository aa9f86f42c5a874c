/*
 * Dictionary-style book view whose Init replaces the base setup. It places the book one unit above
 * its grid cell and sizes the cover height by ID relative to maxAmount. It then fills the name and
 * title text, swaps in style sprites when they are given, and turns a reversed book upside down.
 * PickedUp lifts the book and, if it was reversed, rights it, plays the flip animation and marks
 * it unreversed.
 */
using UnityEngine;
using SortBook;
using TMPro;

public class DicBookUI : BookUI
{
    /// <summary>
    /// Cover width and height range in sprite units; setBookUI interpolates the height between the
    /// two bounds.
    /// </summary>
    readonly float skinWidth = 0.84f;
    readonly float skinMinHeight = 3f;
    readonly float skinMaxHeight = 6.37f;
    [SerializeField] private Transform ceiling;
    [SerializeField] private bool resizeText;
    public override void Init(Book _data, Grid grid)
    {
        data = _data;
        this.grid = grid;
        transform.position = grid.position + Vector3.up;

        //transform of ui just get from prefab,because of we have easy ui layer

        BookUIInfo _uiData = data.uiInfo;
        string bookNames = _uiData.uiNames;
        string bookTitles = _uiData.uiTitles;

        // Runs before the text sizing because the resized text boxes take their height from
        // skinRender.size.
        setBookUI();

        if (BNameMesh != null)
        {
            if (resizeText)
            {
                BNameMesh.transform.localPosition = Vector3.zero;
                BNameMesh.margin = new Vector4(0, 0.24f, 0, 0);
                BNameMesh.GetComponent<RectTransform>().sizeDelta = new Vector2(_data.bookWidth, skinRender.size.y);
            }
            BNameMesh.text = bookNames;
        }

        if (BTitleMesh != null)
        {
            if (resizeText)
            {
                BTitleMesh.margin = new Vector4(0.05f, 0f, 0f, 0.27f);
                BTitleMesh.transform.localPosition = Vector3.zero;
                BTitleMesh.GetComponent<RectTransform>().sizeDelta = new Vector2(_data.bookWidth, skinRender.size.y);
            }
            BTitleMesh.text = bookTitles;
        }

        if (_uiData.style != null)
        {
            skinRender.sprite = _uiData.style;
        }
        if (_uiData.ceiling != null)
        {
            ceilingRender.sprite = _uiData.ceiling;
        }

        // Reversed -1 means upside down; PickedUp undoes this rotation.
        if (_data.Reversed == -1)
        {
            skinRender.transform.localRotation = Quaternion.Euler(0, 0, 180);
        }
    }

    void setBookUI()
    {
        // Float division: ID 3 with maxAmount 6 gives 0.5, so the height is Lerp(3, 6.37, 0.5) =
        // 4.685.
        float divide = (float)data.ID / data.maxAmount;

        skinRender.size = new Vector2(skinWidth, Mathf.Lerp(skinMinHeight, skinMaxHeight, divide));

        Vector3 oldPos = skinRender.transform.localPosition;

        // Moves the cover down by half the missing height; for a height of 4.685 that is (6.37 -
        // 4.685) / 2 = 0.8425.
        skinRender.transform.localPosition =
        new Vector3
            (oldPos.x,
            oldPos.y - (skinMaxHeight - skinRender.size.y) / 2,
            oldPos.z);

        float dif = skinMaxHeight - skinRender.size.y;

        Vector3 oldCeilingPos = ceiling.position;
        // The ceiling moves down by the full difference, in world space.
        ceiling.position = new Vector3(oldCeilingPos.x, oldCeilingPos.y - dif, oldCeilingPos.z);
    }

    public override void PickedUp()
    {
        StopAllCoroutines();
        originalPos = transform.position;
        transform.position = new Vector3(originalPos.x, picked_Y, picked_Z);


        getRenders();
        OrderUp();

        if (data.Reversed == -1)
        {
            skinRender.transform.localRotation = Quaternion.Euler(0, 0, 0);

            m_animator.Play(Flip);
            data.Reversed = 1;
        }

    }
}
