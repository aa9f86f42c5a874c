/*
 * Book view that enables its animator after the base setup and lets other code swap the sprite on
 * its renderer.
 */
using UnityEngine;
using TMPro;
using SortBook;

public class JigsawBookUI : BookUI
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    public override void Init(Book _data, Grid grid)
    {
        base.Init(_data, grid);

        m_animator.enabled = true;
    }
    public void SetSprite(Sprite sp)
    {
        spriteRenderer.sprite = sp;
    }
}
