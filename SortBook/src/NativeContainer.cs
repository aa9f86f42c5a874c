/*
 * Places an SDK native ad over the area of a UI RectTransform. Sizes and positions become canvas
 * fractions and then device pixels from APSDK.getDeviceScreenSize. Start loads the ad, Show
 * displays it when available, and Hide removes it. SDK events are hooked while enabled and
 * filtered by slotId, so several containers can share the static events.
 */
using System;
using ElvoTro;
using UnityEngine;
using UnityEngine.UI;

public class NativeContainer : MonoBehaviour
{
    public string slotId;
    public RectTransform canvas;
    public RectTransform rectTransform;
    private Action<string> m_NativeShowSuccessAction;
    private Action<string> m_NativeADRemovedAction;
    private bool m_IsLoadSuccess;

    private void Awake()
    {
        // Turns off the container's own Image; this throws if the object has no Image component.
        gameObject.GetComponent<Image>().enabled = false;
    }
    /// <summary>
    /// Context-menu helper that logs the same top-left position Show computes, without calling the
    /// SDK.
    /// </summary>
    [ContextMenu("Show position")]
    public void ShowPos()
    {
        Vector2 v = rectTransform.anchoredPosition;
        Debug.Log(rectTransform.rect.xMin + ", " + rectTransform.rect.yMin);
        var x = canvas.rect.width / 2 + (rectTransform.anchoredPosition.x + rectTransform.rect.xMin);
        var y = canvas.rect.height / 2 - (v.y - rectTransform.rect.yMin);
        Debug.Log(x + ", " + y);
        var xRatio = x / canvas.rect.width;
        var yRatio = y / canvas.rect.height;
    }

    private void Start()
    {
        LoadNative();
    }

    private void OnEnable()
    {
        APSDK.nativeADLoadSuccess += nativeADLoadSuccess;
        APSDK.nativeADLoadFail += nativeADLoadFail;
        APSDK.nativeADShowSuccess += NativeShowSuccessAction;
        APSDK.nativeADRemoved += NativeADRemoved;
    }

    private void OnDisable()
    {
        APSDK.nativeADLoadSuccess -= nativeADLoadSuccess;
        APSDK.nativeADLoadFail -= nativeADLoadFail;
        APSDK.nativeADShowSuccess -= NativeShowSuccessAction;
        APSDK.nativeADRemoved -= NativeADRemoved;
    }

    public void LoadNative()
    {
        // Width and height as fractions of the canvas, scaled to device pixels; e.g. a 540-wide
        // rect on a 1080 canvas and a 1440-pixel screen requests 720.
        float w = rectTransform.rect.width / canvas.rect.width;
        float h = rectTransform.rect.height / canvas.rect.height;
        w = w * APSDK.getDeviceScreenSize()[0];
        h = h * APSDK.getDeviceScreenSize()[1];
        APSDK.loadNativeAD(slotId, (int)w, (int)h);
    }

    public void Show(Action<string> action = null)
    {
        // When the ad is not ready, this only starts a load and returns; the callback is dropped
        // and Show must be called again.
        if (!APSDK.isNativeAvaliable(slotId))
        {
            LoadNative();
            return;
        }
        m_NativeShowSuccessAction = null;
        m_NativeShowSuccessAction = action;

        int screenWidth = APSDK.getDeviceScreenSize()[0];
        int screenHeight = APSDK.getDeviceScreenSize()[1];

        Vector2 v = rectTransform.anchoredPosition;
        Debug.Log(rectTransform.rect.xMin + ", " + rectTransform.rect.yMin);
        // With the rect anchored at the canvas centre and a centred pivot, x is the left edge from
        // the canvas left and y the top edge from the canvas top. E.g. canvas 1080x1920, rect
        // 600x200 at (0, -500): x = 540 - 300 = 240, y = 960 - (-500 + 100) = 1360.
        var x = canvas.rect.width / 2 + (rectTransform.anchoredPosition.x + rectTransform.rect.xMin);
        var y = canvas.rect.height / 2 - (v.y - rectTransform.rect.yMin);

        var xRatio = x / canvas.rect.width; // x  ratio
        var yRatio = y / canvas.rect.height;//  y ratio
        var screenX = (int)(xRatio * screenWidth);  //坐标
        var screenY = Mathf.Abs((int)(yRatio * screenHeight));  //坐标
        float w = rectTransform.rect.width / canvas.rect.width;
        float h = rectTransform.rect.height / canvas.rect.height;
        var screenScaleWidth = (int)(w * screenWidth);
        var screenScaleHeight = (int)(h * screenHeight);
        // One fixed slot id gets true for the last flag; every other slot passes false.
        if (slotId == "WAXJWQyE")
        {
            APSDK.showNativeAD(slotId, screenX, screenY, screenScaleWidth, screenScaleHeight, false, true);
        }
        else
        {
            APSDK.showNativeAD(slotId, screenX, screenY, screenScaleWidth, screenScaleHeight, false, false);
        }

    }

    public void Hide(Action<string> action = null)
    {
        m_NativeADRemovedAction = null;
        m_NativeADRemovedAction = action;
        APSDK.removeNativeAD(slotId);
    }

    private void nativeADLoadSuccess(string id)
    {
        if (id == slotId)
        {
            m_IsLoadSuccess = true;
        }
    }

    private void nativeADLoadFail(string id, string errorMsg)
    {
        if (id == slotId)
        {
            m_IsLoadSuccess = false;
        }
    }

    private void NativeShowSuccessAction(string id)
    {
        // Fires only when Show supplied a callback. Callbacks are not cleared, so a later show
        // event for this slot calls the same one unless Show replaces it.
        if (id == slotId && m_NativeShowSuccessAction != null)
        {
            m_IsLoadSuccess = false;
            m_NativeShowSuccessAction(id);
        }
    }

    private void NativeADRemoved(string id)
    {
        if (id == slotId && m_NativeADRemovedAction != null)
        {
            m_NativeADRemovedAction(id);
        }
    }
}
