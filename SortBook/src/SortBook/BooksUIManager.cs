/*
 * Keeps the on-screen BookUI objects in step with the shelf data held by BookCaseManager. It
 * spawns one BookUI per Book for a level, staggers their fly-in and their farewell jumps, and
 * drives the pick, drag and drop of a group. BookCaseManager's OnFindChoosedGroup event starts a
 * hold through HandlingGroup, which fills pickingUp and the matching offset list. The drag calls
 * then move the held books, and MovingLeft or MovingRight slide the neighbouring group once the
 * held edge comes within gap of it. ReleaseBooks ends the hold by re-reading every book's grid
 * from the data and dropping the group, so a hold must start before any drag call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SortBook
{
    public class BooksUIManager : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned by ShowLight for every lit run; the clones are not parented to this
        /// object.
        /// </summary>
        [SerializeField] LightFrame light;
        [SerializeField] XiuGudongEffectCtr xiuEffect;
        [SerializeField] XiuGudongEffectCtr GudongEffect;

        // 拿起的組
        public List<BookUI> pickingUp;

        //書架上的書
        private List<Grid> grids;

        private List<BookUI> targetGroup;

        /// <summary>
        /// One BookUI per Book, filled in data order by GenBooks; GetBookUI searches it by
        /// Identifier, so its order does not have to follow later moves.
        /// </summary>
        private List<BookUI> booksInCase;

        //抓起書的下一步移動方向
        private int dir;

        /// <summary>
        /// Holds -1 after a slide to the left and 1 after a slide to the right, and is reset to 0
        /// on release.
        /// </summary>
        public int CurDir { get { return dir; } }

        public List<BookUI> Books { get { return booksInCase; } }

        //準備釋放的書架index
        private int releaseIndex;

        //書本是否在移動
        private bool moving;

        /// <summary>
        /// World-space distance between a held edge book and the neighbouring grid that triggers a
        /// slide, e.g. a held left book at x 2.3 and a left neighbour's grid at x 2.0 give 0.3,
        /// under 0.5, so the slide happens.
        /// </summary>
        private readonly float gap = 0.5f;

        /// <summary>
        /// Set in Awake; BookUI and the other scripts reach the manager only through it.
        /// </summary>
        public static BooksUIManager Instance;

        /// <summary>
        /// For each held book, the grid x of the grabbed book minus that book's grid x, indexed
        /// like pickingUp.
        /// </summary>
        private List<float> offset;

        // 配合滑鼠的移動 位置修正用
        private List<int> offsetGrid;

        /// <summary>
        /// The lists are made here, before any Start runs, so GenBooks and the event handler never
        /// see them null.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            booksInCase = new List<BookUI>();
            grids = new List<Grid>();
        }

        void Start()
        {
            // Hooks group selection in the data layer to HandlingGroup, which begins every hold.
            BookCaseManager.Instance.OnFindChoosedGroup += HandlingGroup;
        }

        /// <summary>
        /// 生成書本
        /// </summary>
        public void GenBooks()
        {
            // Books from an earlier level are destroyed first, so booksInCase only ever holds the
            // current set.
            if (booksInCase.Count > 0)
            {
                int length = booksInCase.Count;
                for (int i = 0; i < length; i++)
                {
                    Destroy(booksInCase[i].gameObject);
                }
                booksInCase.Clear();
            }

            var datas = BookCaseManager.Instance.Books;
            var grids = BookCaseManager.Instance.Grids;

            // Books and Grids are paired by index, so Grids needs at least as many entries as
            // Books.
            int n = datas.Count;
            for (int i = 0; i < n; i++)
            {
                var book = Instantiate(datas[i].bookObj, this.transform);
                book.gameObject.SetActive(true);
                book.gameObject.name = string.Format("book{0}", datas[i].ID);
                book.Init(datas[i], grids[i]);
                booksInCase.Add(book);
            }
			
			// 清空拼圖書本欄位
			JigSawBooksContainner.Instance.Clear();
			
			// 執行上書動畫
			StartCoroutine(showBookAnima());
        }

        /// <summary>
        /// 清空 obj
        /// </summary>
        public void ClearBooksVariable()
        {
            if (booksInCase != null && booksInCase.Count > 0)
            {
                int length = booksInCase.Count;

                for(int i = 0; i < length; i++)
                {
                    var book = booksInCase[i];
                }
            }
        }

        /// <summary>
        /// Destroys every book at once with no animation and leaves the list empty; an already
        /// empty list is left as it is.
        /// </summary>
        internal void ClearBooks()
        {
            if (booksInCase != null && booksInCase.Count > 0)
            {
                int length = booksInCase.Count;

                for (int i = 0; i < length; i++)
                {
                    Destroy(booksInCase[i].gameObject);
                }
                booksInCase.Clear();
            }
        }

        // 離開時 按照排序 執行書本特效
        public void JumpBooks(Action endJumpCallBack)
        {
            // Marks are cleared before the jumps, so no run highlight stays on screen while the
            // books jump.
            foreach (BookUI book in booksInCase)
            {
                book.ClearMark();
            }

            StartCoroutine(bookFinishAnima(endJumpCallBack));
        }

        // 初始書本 擺放動畫
        private IEnumerator showBookAnima()
        {
            // Starts one book's fly-in every 1/60 s and enters the ready state as soon as the last
            // one starts, while its half-second tween is still running, e.g. 30 books reach the
            // ready state after about half a second.
            var length = booksInCase.Count;
            var count = 0;
            while (count < length)
            {
                // 擺放書本
                booksInCase[count].FlyIntoCase();
                yield return new WaitForSeconds(1f/60f);
                count++;
            }
            GameMainLoop.Instance.ChangeToState(new ReadyState());
        }

        // 進入下一關有 執行書本的一字排開動畫
        private IEnumerator bookFinishAnima(Action endJumpCallBack)
        {
            // Jumps follow the order of BookCaseManager.Books rather than booksInCase, so the wave
            // runs in shelf order; Books must have at least as many entries as booksInCase.
            var length = booksInCase.Count;
            var books = BookCaseManager.Instance.Books;
            for (int i = 0; i < length; i++)
            {
                GetBookUI(books[i]).PlayJump();
                yield return new WaitForSeconds(45f/1000f);
            }

            // The extra half second lets the last jump play before the callback runs; a null
            // callback is skipped.
            yield return new WaitForSeconds(.5f);
            endJumpCallBack?.Invoke();
        }

        /// <summary>
        /// Reads the data's current index, so after the data layer reorders books this returns the
        /// grid the book now belongs to.
        /// </summary>
        internal Grid GetNewGrid(BookUI bookUI) 
        {
            var index = bookUI.IndexOf();
            return BookCaseManager.Instance.Grids[index];
        }

        /// <summary>
        /// 拿起和移動書本時，更新書本位置特效
        /// </summary>
        /// <param name="position"></param>
        /// <param name="followMouse"></param>
        public void MovingPickUp(Vector3 position, BookUI followMouse)
        {
            // The dragged book takes the pointer's x and every other held book sits at that x
            // minus its offset, e.g. a grabbed grid at x 3 and held grids at 2, 3 and 4 give
            // offsets 1, 0 and -1, so a pointer at 5.2 places the books at 4.2, 5.2 and 6.2.
            int length = pickingUp.Count;
            followMouse.MovingWithMouse(position);
            for (int i = 0; i < length; i++)
            {
                if (followMouse != pickingUp[i])
                {
                    pickingUp[i].MovingKeepDis(followMouse, offset[i]);
                }
            }
        }

        // 滑鼠在書架上重置畫面時所呼叫的
        public void MovingPickUpByGrid(int index, BookUI followMouse)
        {
            // The followers are placed even when MovingByGrid returns early because the index did
            // not change.
            followMouse.MovingByGrid(index);
            int length = pickingUp.Count;
            for (int i = 0; i < length; i++)
            {
                if (pickingUp[i] != followMouse)
                {
                    pickingUp[i].MovingByGridKeepOffset(followMouse, offset[i]);
                }
            }
        }

        /// <summary>
        /// Requires an active hold, since pickingUp[0] is read; setting pickingUp to null at the
        /// end is what makes IfHoldBooks false again.
        /// </summary>
        internal void ReleaseBooks()
        {
            dir = 0;

            // Every book is snapped to the grid of its data index before the data release, so the
            // Release calls below drop the held books onto those grids.
            UpdateBookCaseData();

            moving = false;

            int n = pickingUp.Count;
            // 交換資料
            BookCaseManager.Instance.Release();

            // 播放方塊聲音
            AudioPlayer.instance.PlayPlaceBook();

            Vector3 groupTop = pickingUp[0].Top;
            float bookWidth = pickingUp[0].Width;
            // The effect point is the first book's top shifted half a width per extra book, the
            // middle of an even-width group, e.g. width 1 and three books give a point 1 unit to
            // the right.
            Vector3 pickingGroupCenter = groupTop + Vector3.right * (bookWidth / 2f * (n - 1)); 
            GudongEffect.PlayGudong(pickingGroupCenter);

            for (int i = 0; i < n; i++)
            {
                //擺放 + 音效
                pickingUp[i].Release();
            }

            pickingUp = null;
        }

        // 抓書後要更新所有書本的狀態
        private void UpdateBookCaseData()
        {
            // Gives every book, held or not, the grid of its current data index and a matching
            // sibling order.
            int length = booksInCase.Count;
            var books =BookCaseManager.Instance.Books;
            var grids = BookCaseManager.Instance.Grids;
            for (int i = 0; i < length; i++)
            {
                BookUI bookUI = booksInCase[i];
                bookUI.UpdateData(GetNewGrid(bookUI));
            }
        }

        //拿著書
        internal bool IfHoldBooks()
        {
            return pickingUp != null && pickingUp.Count > 0;
        }

        /// <summary>
        /// Throws if a Book has no matching BookUI, because GetBookUI then returns null.
        /// </summary>
        internal void HandlingGroup(List<Book> books, Book choose)
        {
            // 變為拿起的角色
            pickingUp = new List<BookUI>();
            int length = books.Count;
            for (int i = 0; i < length; i++)
            {
                var book = GetBookUI(books[i]);
                // PickedUp lifts each book and raises its render order; BookUI.Release undoes the
                // raise.
                book.PickedUp();

                pickingUp.Add(book);
            }

            int n = pickingUp.Count;
            BookUI center = GetBookUI(choose);

            // 計算與拿起的距離
            // 設定移動距離
            offset = initPickUpOffset(pickingUp, center);

            // 播放聲音
            AudioPlayer.instance.PlayGrabBook();
            // Uses the first held book's bottom and the chosen book's width to find the middle of
            // an even-width group.
            Vector3 pickingGroupCenter = pickingUp[0].Bottom + Vector3.right * (choose.bookWidth / 2f * (n-1));
            xiuEffect.PlayXiu(pickingGroupCenter);
        }

        //計算拿起的書與抓的書網格的距離
        private List<int> initPickUpGridOffset(List<BookUI> pickingUp, BookUI center)
        {
            var grids = BookCaseManager.Instance.Grids;
            List<int> result = new List<int>();
            var length = pickingUp.Count;
            for (int i = 0; i < length; i++)
            {
                int dis = grids.IndexOf(center.Grid) - grids.IndexOf(pickingUp[i].Grid);
                result.Add(dis);
            }

            return result;
        }

        // 計算拿起的兩點距離
        private List<float> initPickUpOffset(List<BookUI> uiList, BookUI center)
        {
            List<float> result = new List<float>();
            var length = uiList.Count;
            for (int i = 0; i < length; i++)
            {
                // Positive values belong to books left of the grabbed one, and MovingKeepDis
                // subtracts them from the leader's x.
                float dis = center.Grid.position.x - uiList[i].Grid.position.x;
                result.Add(dis);
            }

            return result;
        }

        //每次書本換位置會連鎖做動畫
        internal void MovingLeft()
        {
            // Does nothing until the held group's left edge reaches the neighbour, so repeated
            // drag calls slide only once the threshold is met.
            if(IfSwap2Left())
            {
                dir = -1;

                // Each neighbour tweens, through MoveTo and GetNewGrid, to the grid its data index
                // now points to.
                List<Book> neastGroup = BookCaseManager.Instance.GetNeastGroupOnLeft();
                int n = neastGroup.Count;

                targetGroup = new List<BookUI>();
                for (int i = 0; i < n ; i++)
                {
                    BookUI book = GetBookUI(neastGroup[i]);
                    targetGroup.Add(book);
                    book.MoveTo();
                }
            }
        }
        // 每次書本換位置會連鎖做動畫
        internal void MovingRight()
        {
            // Works like MovingLeft, using the last held book and the right neighbour.
            if (IfSwap2Right())
            {
                dir = 1;

                List<Book> neastGroup = BookCaseManager.Instance.GetNeastGroupOnRight();
                int n = neastGroup.Count;

                targetGroup = new List<BookUI>();
                for (int i = 0; i < n; i++)
                {
                    BookUI book = GetBookUI(neastGroup[i]);
                    book.MoveTo();
                    targetGroup.Add(book);
                }
            }
        }

        //檢查是否能往左
        private bool IfSwap2Left()
        {
            // A null neighbour means no slide is possible on that side.
            Book leftTopBook = BookCaseManager.Instance.GetPickUpTheLeftBook();
            if (leftTopBook != null)
            {
                // HandlingGroup[0] is the leftmost held book; its live x is compared with the
                // neighbour's grid x, so having moved past that grid also counts as being within
                // the gap.
                Book pickingBook = BookCaseManager.Instance.HandlingGroup[0];
                var bUI = GetBookUI(pickingBook);
                var leftTopGrid = BookCaseManager.Instance.Grids[leftTopBook.IndexOf()];

                if (bUI.transform.position.x - leftTopGrid.position.x < gap)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        // 書本UI
        public BookUI GetBookUI(Book b)
        {
            // Linear search; Book.Identifier() must build the same string as BookUI.Identifier,
            // and Find returns null when nothing matches.
            return booksInCase.Find(x => x.Identifier == b.Identifier());
        }

        // 檢查是否能往右
        private bool IfSwap2Right()
        {
            Book rightBottomBook = BookCaseManager.Instance.GetPickUpTheRightBook();

            if (rightBottomBook != null)
            {
                List<Book> handlingGroup = BookCaseManager.Instance.HandlingGroup;
                // The last held book is the group's right edge.
                Book pickingBook = handlingGroup[handlingGroup.Count - 1];

                BookUI bUI = GetBookUI(pickingBook);
                var rightTopGrid = BookCaseManager.Instance.Grids[rightBottomBook.IndexOf()];
                if (rightTopGrid.position.x - bUI.transform.position.x < gap)
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }

        //產生發光
        public void ShowLight(Vector3 position, float w,float h,int count)
        {
            // Show takes width, count and height in that order, unlike this method's parameter
            // order.
            var light0 = Instantiate(light, position, Quaternion.identity);
            light0.Show(w, count,h);
        }
    }
}
