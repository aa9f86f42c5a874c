/*
 * On start, activates one randomly chosen child and deactivates the rest. Random.Range with int
 * bounds excludes the upper bound, so every index from 0 to Length-1 can be picked.
 */
using UnityEngine;
using TMPro;

public class ContentCtr : MonoBehaviour
{
    [SerializeField] GameObject[] childs;
    // Start is called before the first frame update
    void Start()
    {
        int rand = Random.Range(0, childs.Length);
        int count = childs.Length;
        for (int i = 0; i < count; i++)
        {
            if (i == rand)
            {
                childs[i].SetActive(true);
            }
            else
            {
                childs[i].SetActive(false);
            }
        }
    }
}
