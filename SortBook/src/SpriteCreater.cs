/*
 * Cuts a texture into equal-width, full-height sprites from left to right, centred pivot and 100
 * pixels per unit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteCreater : Singleton<SpriteCreater>
{
    public List<Sprite> GenSprites(Texture2D tex, ref int count,float width)
    {
        List<Sprite> list = new();
        float w = width;
        float x = 0;

        // The count is limited to the whole slices that fit and is written back through ref; a
        // 500-wide texture with width 100 and count 7 gives 5.
        count = Mathf.Clamp(count, 0, (int)(tex.width/w));
        
        for (int i = 0; i < count; i++)
        {
            Sprite sprite = Sprite.Create(tex, new Rect(x, 0, w, tex.height), new Vector2(0.5f, 0.5f), 100);
            x += w;
            list.Add(sprite);
        }

        return list;
    }
}
