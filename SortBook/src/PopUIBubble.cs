/*
 * Controller on a speech bubble popup. Init sets the popup label text, optionally moves the
 * bubble's first child and mirrors it for the other side, and starts a cooldown that Update counts
 * down. The skip button forwards to the tutorial.
 */
using Doozy.Engine;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

class PopUIBubble : MonoBehaviour
{

    readonly float cdTime = 1f;//气泡间隔时间
    float _cdTime;

    [SerializeField]
    RectTransform message;

    internal void Init(string content,UIPopup _pop,Vector3 pos=default,bool flip = false)
    {
        _cdTime = cdTime;
        var _p = transform.GetChild(0);
        _pop.Data.SetLabelsTexts(content);
        // A zero position, which is also the default, leaves the bubble where the prefab puts it.
        if (pos != Vector3.zero)
        {
            _p.localPosition = pos;
        }

        if (flip)
        {
            // The bubble is mirrored around Y while the message is turned back by -180, so the
            // text still reads the right way.
            _p.localRotation = Quaternion.Euler(0, 180f, 0);
            message.localRotation = Quaternion.Euler(0, -180f, 0);
        }
    }

    public void OnClickSkip()
    {
   
        // Skipping is forwarded to the tutorial singleton, which decides whether to advance.
        Tutorial.Instance.Skip();
        Skip();
    }
    private void Skip()
    {
    }

    internal RectTransform GetContentParent()
    {
     return   GetComponent<RectTransform>();
    }

    private void Update()
    {
        // Counts the cooldown set in Init down toward zero.
        if (_cdTime > 0)
        {
            _cdTime -= Time.deltaTime;
        }
    }
}
