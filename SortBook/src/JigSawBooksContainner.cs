/*
 * Collects the jigsaw piece objects built for a level under this transform so that Clear can
 * destroy them all together. Instance and the list are set in Awake, so Add fails before this
 * component wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class JigSawBooksContainner : MonoBehaviour
{
    public static JigSawBooksContainner Instance;
    List<GameObject> containner;

    private void Awake()
    {
        Instance = this;
        containner = new List<GameObject>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Add(GameObject _obj)
    {
        _obj.transform.SetParent(transform);
        containner.Add(_obj);
    }

    /// <summary>
    /// Destroy removes the objects at the end of the frame, while the list is emptied at once,
    /// ready for the next level.
    /// </summary>
    public void Clear()
    {
        int count = containner.Count;
        for (int i = 0; i < count; i++)
        {
            Destroy(containner[i]);
        }
        containner.Clear();
    }
}
