/*
 * Sizes and plays a highlight frame around a row of slots. Show stretches the sprite frame, moves
 * the four corner markers to the row's corners, spawns one flash per slot as a child, and picks an
 * animator tier from the slot count. Tiers above four slots also fit the star particle area to the
 * row and scale the burst count with its area. OnShowFinish destroys the frame together with its
 * spawned flashes.
 */
using UnityEngine;

public class LightFrame : MonoBehaviour
{
    [SerializeField]
    private Animator animaer;
    [SerializeField]
    private SpriteRenderer frame;
    [SerializeField]
    private ParticleSystem stars;
    [SerializeField]
    private Transform leftTop;
    [SerializeField]
    private Transform leftBottom;
    [SerializeField]
    private Transform rightTop;
    [SerializeField]
    private Transform rightBottom;
    [SerializeField]
    private float width = 3f;
    [SerializeField]
    private float heigth = 3f;
    [SerializeField]
    private int count = 4;
    [SerializeField]
    private GameObject flash;
    void Start()
    {
    }

    public void Show(float _width, float _count,float _height)
    {

        //框大小调整
        float showWidth = _width * _count;
        // The frame sprite is the row's size plus a fixed 2.33 units on each axis.
        frame.size = new Vector2(showWidth, _height) + Vector2.one * 2.33f;
        //graphic显示
        leftTop.localPosition = new Vector2(-showWidth / 2, _height / 2);
        // The corners sit at half the row's width and height around the local origin.
        leftBottom.localPosition = new Vector2(-showWidth / 2, -_height / 2);
        rightTop.localPosition = new Vector2(showWidth / 2, _height / 2);
        rightBottom.localPosition = new Vector2(showWidth / 2, -_height / 2);
        for (int i = 0; i < _count; i++)
        {
            // Flashes are centred on each slot; with width 1 and count 3, showWidth is 3 and the x
            // offsets are -1, 0 and 1.
            Instantiate(flash, new Vector3(-showWidth / 2 + _width / 2 + _width * i, 0, 0) + transform.position, Quaternion.identity, transform);
        }
        animaer.SetInteger("show", 0);

        // Counts up to 4 use show state 1, 5 to 7 use state 2, and above 7 use state 3; the two
        // higher tiers also play the stars.
        if(_count <= 4)
        {
            animaer.SetInteger("show", 1);
        }else if (_count>4  && _count <= 7)
        {
            var shape = stars.shape;
            shape.scale = new Vector3(showWidth, _height, 1);
            var emission = stars.emission;
            // The burst count follows the row's area; for example, 6 by 2 gives 12 particles.
            emission.burstCount = (int)(showWidth * _height);
            stars.Play();
            animaer.SetInteger("show", 2);
        }
        else if (_count > 7)
        {
            var shape = stars.shape;
            shape.scale = new Vector3(showWidth, _height, 1);
            var emission = stars.emission;
            emission.burstCount = (int)(showWidth * _height);
            stars.Play();
            animaer.SetInteger("show", 3);
        }


    }
    public void OnShowFinish()
    {
        // The flashes were instantiated under this transform, so destroying this object removes
        // them too.
        Destroy(this.gameObject);
    }
    void Update()
    {
    }
}
