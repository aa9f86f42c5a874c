/*
 * Sets the attached AudioSource volume from the saved music volume on start; Init can be called
 * again to reapply it.
 */
using UnityEngine;

public class SoundCtr : MonoBehaviour
{
    AudioSource _as;
    private void Awake()
    {
        _as = GetComponent<AudioSource>();
    }
    private void Start()
    {
        Init();
    }
    public void Init()
    {
        _as.volume = SaveData.GetMusicV();
    }
}
