/*
 * Draws one book on the shelf and carries the per-book steps that BooksUIManager drives. Init
 * places it above its grid at zero scale so FlyIntoCase can drop and grow it; PickedUp lifts it to
 * a fixed y and z and raises its render order; the drag methods move it along x; and Release puts
 * it back on its grid at y 0. It shares its Book object with BookCaseManager, reading the shelf
 * index from it and writing the flip state back. SetMark lights a sorted run from its first book
 * and removes the marks on the rest of the run. Each PickedUp must be matched by one Release,
 * because render order moves by 4 each way and OrderResume reuses the renderers cached by
 * PickedUp.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace SortBook
{
    public class BookUI : MonoBehaviour
    {
        [SerializeField] protected GameObject Prefab_Mark;
        [SerializeField] protected Transform top;
        [SerializeField] protected Transform bottom;

        /// <summary>
        /// Collider height read in Awake and passed as the light height in SetMark.
        /// </summary>
        protected float Height;

        protected Book data;
		
        public Grid Grid { get { return grid; } }
        public GameObject Mark { get { return mark; } }
        public float Width { get { return data.bookWidth; } }

        protected Vector3 originalPos;
        protected Grid grid;
        protected GameObject mark;

        [SerializeField] protected Transform _light;
        [SerializeField] protected Transform skin;
        [SerializeField] protected SpriteRenderer skinRender;
        [SerializeField] protected SpriteRenderer ceilingRender;
        [SerializeField] protected SpriteRenderer skinShadowRender;

        [SerializeField] protected SpriteRenderer topMask;
        [SerializeField] protected SpriteRenderer bottomMask;

        [SerializeField] protected TMPro.TextMeshPro BNameMesh;
        [SerializeField] protected TMPro.TextMeshPro BTitleMesh;

        protected Animator m_animator;
        private TMPro.TextMeshPro[] textPros;
        /// <summary>
        /// Seven entries chosen by SetMarkIndex, so the returned index must be 0 to 6.
        /// </summary>
        private readonly string[] markColors = new string[]{ "4EF100", "00F1A5", "006BF1","DE00F1","F1006E",
            "F1E800", "A40009"
        };

        /// <summary>
        /// Hashed once for all books, so Play needs no string lookup.
        /// </summary>
        protected static int Flip = Animator.StringToHash("Flip");
        protected static int Jump = Animator.StringToHash("Jump");

        /// <summary>
        /// Every held book is placed at this y and z, whatever its x.
        /// </summary>
        protected float picked_Y = -0.75f;
        protected float picked_Z = -0.5f;

        /// <summary>
        /// Last grid index given to MovingByGrid; it starts at 0, so a first call with index 0
        /// changes nothing.
        /// </summary>
        private int bookCurPosIndex;
        protected SpriteRenderer[] spRenders;
        /// <summary>
        /// Last run length lit; only a different length replays the light, the sound and the
        /// haptic.
        /// </summary>
        protected int curLightLength;
        
        private MoneyEffect moneyEffect;

        void Awake()
        {
            m_animator = GetComponent<Animator>();
            Height = GetComponent<BoxCollider>().size.y;
        }

        /// <summary>
        /// 由書的寬度大小 修改書本資料
        /// </summary>
        /// <param name="Width"></param>
        public void InitializeGameObj(int Width)
        {
            // Width comes in hundredths of a world unit, e.g. 150 becomes 1.5, and each optional
            // renderer or anchor is touched only when it is assigned.
            var w = Width / 100f;
            var boxCollider = GetComponent<BoxCollider>();
            var size = boxCollider.size;
            boxCollider.size = new Vector3(w, size.y, size.z);

            if (ceilingRender)
            {
                var h = ceilingRender.sprite.texture.height / 100f;
                ceilingRender.size = new Vector2(w, ceilingRender.size.y);
            }

            if (skinShadowRender)
            {
                var oriSize = skinShadowRender.size;
                skinShadowRender.size = new Vector2(w, oriSize.y);
            }

            if (_light)
            {
                var localPos = _light.localPosition;
                // The light anchor moves to the left edge, half the width left of centre, and
                // SetMark puts the mark there.
                _light.localPosition = new Vector3(-w / 2f, localPos.y, localPos.z);
            }

            if (topMask)
            {
                var ms = topMask.size;
                topMask.size = new Vector2(w, ms.y);
            }

            if (bottomMask)
            {
                var ms = bottomMask.size;
                bottomMask.size = new Vector2(w, ms.y);
            }
        }

        // 遊戲剛開始時大出書與書架設定
        public virtual void Init(Book _data, Grid grid)
        {
            data = _data;
            this.grid = grid;

            // 動畫初始化最好的方式
            transform.position = this.grid.position + Vector3.up * 1f;
            // Zero scale, one unit above the grid, is the start state that FlyIntoCase animates
            // from.
            transform.localScale = Vector3.zero ;

            // 如果是翻面過 
            if (_data.Reversed == -1)
            {
                // A reversed book starts with its skin upside down; PickedUp turns it upright.
                skin.localRotation = Quaternion.Euler(0, 0, 180);
            }

            // 資料取得
            var uiInfo = data.uiInfo;
            var titleName = uiInfo.uiNames;
            var titleNormal = uiInfo.uiTitles;

            // 設定名子 以及標題
            if (BNameMesh != null)
                BNameMesh.text = titleName;

            if (BTitleMesh != null)
                BTitleMesh.text = titleNormal;

            // The style and ceiling sprites are replaced only when the data supplies them;
            // otherwise the prefab's sprites stay.
            if (uiInfo.style != null)
            {
                skinRender.sprite = uiInfo.style;
            }

            if (uiInfo.ceiling != null)
            {
                ceilingRender.sprite = uiInfo.ceiling;
            }
        }

        // 書的移動位置重設
        public void UpdateData(Grid _grid)
        {
            grid = _grid;
            // Snaps to the full grid position, and the sibling index follows the data index so the
            // hierarchy order matches the shelf order.
            transform.position = _grid.position;
            var index = IndexOf();
            transform.SetSiblingIndex(index);
        }

        public string Identifier
        {
            get
            {
                // The fields are joined with no separator; BooksUIManager.GetBookUI compares this
                // string with Book.Identifier().
                return string.Format("{0}{1}{2}{3}", (int)data.m_bookSeries, data.Group, data.Number, data.ID);
            }
        }

        public Vector3 Top
        {
            get { return top.position; }
        }

        public Vector3 Bottom
        {
            get { return bottom.position; }
        }

        //撿起書
        public virtual void PickedUp()
        {
            // Haptics play only when the saved vibrate setting is 1.
            if(SaveData.GetVibrateV() == 1)
            {
                MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Selection);
            }

            //中斷動畫
            StopAllCoroutines();
            //移動書本
            originalPos = this.transform.position;
            // Coroutines are stopped first so a running moveTo slide cannot overwrite the lifted
            // position.
            this.transform.position = new Vector3(originalPos.x, picked_Y, picked_Z);

            //修改渲染層
            getRenders();
            // getRenders must run before OrderUp, and its cache is what OrderResume later lowers.
            OrderUp();

            // 翻面 倒過來
            if (data.Reversed == -1)
            {
                skin.localRotation = Quaternion.Euler(0, 0, 0);
                m_animator.Play(Flip);
                // Writing 1 back to the shared Book makes the flip happen only once.
                data.Reversed = 1;
            }
        }

        // 拿取的東西 可以渲染在很多東西上
        protected void getRenders()
        {
            // Caches every child renderer present at pick-up, including an existing mark.
            spRenders = transform.GetComponentsInChildren<SpriteRenderer>();
            textPros = transform.GetComponentsInChildren<TMPro.TextMeshPro>();
        }

        // 優先渲染
        protected void OrderUp()
        {
            // Adds 4 to every cached sprite and text order so held books draw above shelved ones;
            // OrderResume subtracts the same 4.
            foreach (var spr in spRenders)
            {
                spr.sortingOrder += 4;
            }

            foreach (var tm in textPros)
            {
                tm.sortingOrder += 4;
            }
        }

        // 還原渲染
        protected void OrderResume()
        {
            foreach (var spr in spRenders)
            {
                spr.sortingOrder -= 4;
            }

            foreach (var tm in textPros)
            {
                tm.sortingOrder -= 4;
            }
        }

        internal void PlayJump()
        {
            m_animator.Play(Jump);
        }

        public virtual void Release()
        {
            if (SaveData.GetVibrateV() == 1)
            {
                MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Selection);
            }

            // Lands on the grid's x at y and z 0, so grid must already hold the new slot, which
            // ReleaseBooks ensures through UpdateData.
            StopAllCoroutines();
            // 書本位置改變
            this.transform.position = new Vector3(grid.position.x, 0, 0);

            // 還原渲染
            OrderResume();
        }

        internal void FlyIntoCase()
        {
            float time = .5f;
            // The two sequences run side by side: seqScale grows the book to 1.1 over a quarter
            // second, while seqMove drops it to y 0 and scales it to 1 over half a second with an
            // overshooting ease.
            Sequence seqMove = DOTween.Sequence();
            Sequence seqScale = DOTween.Sequence();

            seqScale.SetEase(Ease.InOutExpo);
            seqScale.Append(transform.DOScale(Vector3.one * 1.1f, time / 2));

            seqMove.Join(transform.DOMoveY(0, time));
            seqMove.Join(transform.DOScale(Vector3.one * 1f, time).SetEase(Ease.InOutBack));
            seqMove.SetEase(Ease.InOutExpo);

            // Plays once per book, so the sound repeats with each staggered fly-in.
            AudioPlayer.instance.PlayGrabBook();
        }

        // 拿取的滑鼠所移動的書根據書架距離換位置
        internal void MovingByGrid(int index)
        {
            // Returning early keeps the haptic to one pulse per new grid crossed.
            if (bookCurPosIndex == index)
            {
                return;
            }
            bookCurPosIndex = index;

            var bookGrids = BookCaseManager.Instance.Grids;
            transform.position = new Vector3(bookGrids[index].position.x, picked_Y, picked_Z);
            if (SaveData.GetVibrateV() == 1)
            {
                MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Selection);
            }
        }

        //配合滑鼠移動 保持間距
        internal void MovingKeepDis(BookUI ori, float offset)
        {
            // Followers sit at the leader's x minus their offset, so the group keeps its spacing.
            transform.position = new Vector3(ori.transform.position.x - offset, picked_Y, picked_Z);
        }

        internal void MovingByGridKeepOffset(BookUI ori, float offset)
        {
            transform.position = new Vector3(ori.transform.position.x - offset, picked_Y, picked_Z);
        }

        //拿取的滑鼠所移動
        internal void MovingWithMouse(Vector3 position)
        {
            transform.position = new Vector3(position.x, picked_Y, picked_Z);
        }

        /// <summary>
        /// The shelf index comes from the shared Book, not from this object's position.
        /// </summary>
        internal int IndexOf()
        {
            return data.IndexOf();
        }

        // 執行移動到指定書架格
        internal void MoveTo()
        {
            var newGrid = BooksUIManager.Instance.GetNewGrid(this);
            // Stopping any earlier slide makes the newest target win.
            StopAllCoroutines();
            StartCoroutine(moveTo(newGrid.position.x));
        }

        // 恢復翻面要用
        public virtual void OnFlipEnd()
        { }

        //移動動畫
        private IEnumerator moveTo(float to)
        {
            // t grows by twice the frame time, so the loop lasts about half a second; lerping from
            // the current x gives an ease-out, e.g. at 60 fps the first frame covers 1/30 of the
            // distance left, and the final line snaps onto the exact target while y and z keep
            // their starting values.
            Vector3 original = transform.position;
            float t = 0f;
            float x = original.x;
            while (t <= 1f)
            {
                yield return null;
                t += Time.deltaTime * 2f;
                x = Mathf.Lerp(x, to, t);
                transform.position = new Vector3(x, original.y, original.z);
            }

            transform.position = new Vector3(to, original.y, original.z);
        }

        //刪除光
        private void DestroyExsitMark()
        {
            if (mark != null)
            {
                Destroy(mark.gameObject);
            }
            mark = null;
        }

        //設定光
        public virtual void SetMark(int length)
        {
            List<Book> datas = BookCaseManager.Instance.Books;
            // A changed length brings the light, a sound tier and the success haptic; the same
            // length only rebuilds the mark.
            if (curLightLength != length)
            {
                //產生光 後面為長度
                Vector3 lightTarget = grid.position + 0.5f * Vector3.down 
                    + Vector3.right * (data.bookWidth / 2 * (length -1));
                // lightTarget sits half a unit below the grid and half a width to the right per
                // extra book, the middle of an even-width run, e.g. width 1 and length 3 put it 1
                // unit to the right.
                BooksUIManager.Instance.ShowLight(lightTarget, data.bookWidth, Height, length);

                // 設定音效
				if (length > 1 && length <= 4)
                {
                    // Lengths 2 to 4 use tier 1, 5 to 7 use tier 2, and 8 or more use tier 3; a
                    // single book plays no sort sound.
                    AudioPlayer.instance.PlaySortLevel(1);

                }
                else if (length > 4 && length <=7)
                {
                    AudioPlayer.instance.PlaySortLevel(2);
                }
                else if (length > 7)
                {
                    AudioPlayer.instance.PlaySortLevel(3);
                }
                
                if (SaveData.GetVibrateV() == 1)
                {
                    MoreMountains.NiceVibrations.MMVibrationManager.Haptic(MoreMountains.NiceVibrations.HapticTypes.Success);
                }
            }

            //刪除其他光
            int globalIndex = data.IndexOf() + 1;
            // Clears the marks on the rest of the run so that only its first book holds one, e.g.
            // index 3 with length 4 clears indices 4, 5 and 6; Books must hold those entries.
            for (int i = globalIndex; i < globalIndex + length - 1; i++)
            {
                BookUI ui = BooksUIManager.Instance.GetBookUI(datas[i]);
                ui.DestroyExsitMark();
            }

            curLightLength = length;

            //刪除自己的
            if (mark != null)
            {
                Destroy(mark.gameObject);
                mark = null;
            }

            // The new mark is parented to the light anchor at zero offset and stretched to the
            // whole run, length times bookWidth.
            mark = UnityEngine.Object.Instantiate(Prefab_Mark, _light);
            
            int idx = SetMarkIndex();
            mark.GetComponent<SpriteRenderer>().color = markColors[idx].HexToColor();

            mark.transform.localPosition = Vector3.zero;

            var renderer = mark.GetComponent<SpriteRenderer>();
            renderer.size = new Vector2(length * data.bookWidth, renderer.size.y);
        }

        // 回傳分類 進行顏色設定
        public virtual int SetMarkIndex()
        {
            // Group picks the mark colour; the method is virtual so a subclass can return another
            // index.
            return data.Group;
        }


        private void showMoneyEffect(Vector3 pos)
        {
            if (moneyEffect == null)
            {
                moneyEffect = Instantiate(Resources.Load<MoneyEffect>("Effect/Money/Money"));
            }
            var rwd = Context.NewCombineRwd();
            Context.CombineMoney += rwd;
            moneyEffect.SetMoney("$" + rwd.ToString(), pos);
        }

        internal void ShowMoneyEffect(int amount)
        {
            // Each call makes a new effect parented to this book.
            moneyEffect = Instantiate(Resources.Load<MoneyEffect>("Effect/Money/Money"), transform);
            var pos = transform.position;
            // The int overload excludes its upper bound, so offsetY is -1 or 0 and the text
            // appears at y 3.22 or 2.22.
            float offsetY = UnityEngine.Random.Range(-1, 1);
            moneyEffect.SetMoney("$" + amount.ToString(), new Vector3(pos.x, 2.22f - offsetY, pos.z));
        }

        // 清除光
        public void ClearMark()
        {
            // Does nothing when no mark exists.
            if (mark != null)
            {
                Destroy(mark.gameObject);
                mark = null;
            }
        }
    }
}
