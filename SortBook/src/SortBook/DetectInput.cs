/*
 * Turns the first touch into shelf actions; M_Update does the per-frame work. A touch while
 * nothing is held raycasts the Book layer and asks BookCaseManager to pick up the touched book's
 * run. While books are held, the horizontal drag sets the move direction, and either the raw world
 * point or a grid slot index is sent to BooksUIManager. Lifting every finger releases the books,
 * and any UI element under the pointer skips the frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;


namespace SortBook
{
    public class DetectInput : MonoBehaviour
    {
        public LayerMask Book;
        [SerializeField] Camera cam;
        readonly float pickedHeight = 1.5f;
        readonly float deltaDis = 0.1f;

        private RaycastHit hit;
        private Vector3 originPos;
        /// <summary>
        /// The touched BookUI, kept from pickup and passed to every move call.
        /// </summary>
        private BookUI followMouse;  //移动组第一本

        public static DetectInput Instance;
        /// <summary>
        /// x delta of the last moving frame, reused to keep going the same way while the finger
        /// rests.
        /// </summary>
        float lastestMoveDelta;
        /// <summary>
        /// When set, positions go through GetGridIndex and are sent only when the slot index
        /// changes.
        /// </summary>
        [SerializeField] bool movingByGrid;

        private void Awake()
        {
            Instance = this;
        }

        void Start()
        {

        }

        /// <summary>
        /// Slot index last sent; it is reset to -1 on each pickup, so the first grid move is always
        /// sent.
        /// </summary>
        int lastTimeIndex = -1;
        public void M_Update()
        {
            if (IsPointerOverUIObject())
            {
                return;
            }

            bool ifTouching = false;
            if (Input.touchCount > 0)
            {
                ifTouching = true;
            }
            else if (HoldBooks())
            {
                // The release happens on the first frame with no touches while books are held.
                BooksUIManager.Instance.ReleaseBooks();
            }

            if (!ifTouching)
            {
                return;
            }
            Vector3 mousePos = getMousePos();
            Ray ray = cam.ScreenPointToRay(mousePos);

            Debug.DrawRay(ray.origin, ray.direction * 1000, Color.red);

            if (HoldBooks())
            {
                if (moving())
                {
                    // Pixel x delta of touch 0 since the last frame; positive means right, and
                    // zero falls to the left branch.
                    float delta = GetMovingDelta();
                    lastestMoveDelta = delta;
                    if (delta > 0)
                    {
                        BooksUIManager.Instance.MovingRight();
                    }
                    else
                    {
                        BooksUIManager.Instance.MovingLeft();
                    }

                    Vector3 worldPos = cam.ScreenToWorldPoint(mousePos);

                    if(!movingByGrid)
                    {
                        BooksUIManager.Instance.MovingPickUp(worldPos, followMouse);
                        return;
                    }
                    int index = GetGridIndex(worldPos);
                    if(lastTimeIndex != index)
                    {
                        BooksUIManager.Instance.MovingPickUpByGrid(index, followMouse);
                        lastTimeIndex = index;
                    }
                }
                else
                {
                    // A touch that is held but not in the Moved phase repeats the last direction.
                    if (lastestMoveDelta > 0)
                    {
                        BooksUIManager.Instance.MovingRight();
                    }
                    else
                    {
                        BooksUIManager.Instance.MovingLeft();
                    }
                }
            }
            else if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, Book))
            {
                // The hit object must carry a BookUI; its shelf index picks the run through
                // BookCaseManager.
                BookUI touchedBook = hit.transform.GetComponent<BookUI>();
                followMouse = touchedBook;
                lastTimeIndex = -1;
                int pickedIndex = touchedBook.IndexOf();
                BookCaseManager.Instance.PickUpGroup(pickedIndex);
            }
        }

        /// <summary>
        /// Finds the slot whose open span (centre ± half width) holds x, defaulting to 0; points
        /// past either end snap to the last or first slot. Needs at least one grid. Example with
        /// centres -1.5, 0, 1.5 and widths 1, 2, 1: x = 0.7 gives 1, and x = 3 gives 2. x = -1,
        /// exactly on a shared edge, matches no span and stays 0.
        /// </summary>
        private int GetGridIndex(Vector3 worldPos)
        {
            var grids = BookCaseManager.Instance.Grids;
            int length = grids.Count;
            
            //1 发射线 相交到 查找那一块是相交的 isInside
            int index = 0;
            float x = worldPos.x;
            for (int i = 0; i < length; i++)
            {
                float width = grids[i].Width;
                float posX = grids[i].position.x;
                float halfWidth = width / 2;
                float lastX = posX - halfWidth;
                float nextX = posX + halfWidth;
                if (x > lastX && x < nextX)
                {
                    index = i;
                    break;
                }
            }

            //2 取本线最后一个，满足最右侧的数据位置。
            Grid lastInGirdsList = grids[length - 1];
            Grid firstInGridsList = grids[0];
            if (worldPos.x > lastInGirdsList.position.x + lastInGirdsList.Width / 2)
            {
                index = length - 1;
            }
            //3 去本线第一个，满足最左侧的数据位置
            else if (worldPos.x < firstInGridsList.position.x - firstInGridsList.Width / 2)
            {
                index = 0;
            }
            //返回index
            return index;
        }

        private float GetMovingDelta()
        {
            Touch touch = Input.GetTouch(0);
            return touch.deltaPosition.x;
        }

        //如果处于有操作的状态
        private bool HoldBooks()
        {
            return BooksUIManager.Instance.IfHoldBooks();
        }

        /// <summary>
        /// True only in the Moved phase; Began, Stationary and the other phases count as not
        /// moving.
        /// </summary>
        private bool moving()
        {
            bool ifMoving = false;
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                ifMoving = true;
            }

            return ifMoving;
        }
        private Vector3 getMousePos()
        {
            return Input.GetTouch(0).position;
        }

        //Returns 'true' if we touched or hovering on Unity UI element.
        private bool IsPointerOverUIObject()
        {
            // Casts the current mouse position against every UI raycaster; any result suppresses
            // book input for this frame.
            PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }
    }
}
