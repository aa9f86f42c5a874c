/*
 * Logs an empty string and "12" joined with a comma, which prints ",12", then logs both strings on
 * their own.
 */
using System.Linq;
using UnityEngine;

public class TestString : MonoBehaviour
{
    private string t1 = string.Empty;
    private string t2 = "12";

    void Start()
    {
        Debug.Log(new string(t1.Concat(","+t2).ToArray()));
        Debug.Log(t1);
        Debug.Log(t2);
    }

    private void Update()
    {
        
    }
}
