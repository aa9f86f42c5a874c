/*
 * Plays the game's one-shot sound effects through a growing pool of child AudioSources and sets
 * mixer volumes from saved settings. Awake publishes this component as the static instance, and
 * Start applies the saved music and sound switches to the mixer. Each Play method asks
 * audioSource() for a source that is not currently playing; when every pooled source is busy, a
 * new child source routed to the output group is created and kept. Play methods that choose a clip
 * by number or by enum play nothing for values outside their cases.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioPlayer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component wakes, and it points at whichever
    /// player woke last if more than one exists.
    /// </summary>
    public static AudioPlayer instance;
    public AudioMixerGroup output;
    public AudioMixer audioMixer;
    public AudioClip grabAudio;
    public AudioClip placeAudio;
    public AudioClip sortAudio_1;
    public AudioClip sortAudio_2;
    public AudioClip sortAudio_3;

    public AudioClip comboAudio_1;
    public AudioClip comboAudio_2;
    public AudioClip comboAudio_3;
    public AudioClip comboAudio_4;
    public AudioClip comboAudio_5;

    public AudioClip readyGameAudio;
    public AudioClip newDayClip;
    public AudioClip finishSortAudio;
    public AudioClip jingleAudio;

    public AudioClip man_voice_1;
    public AudioClip man_voice_2;
    public AudioClip man_voice_3;
    public AudioClip man_voice_4;
    public AudioClip man_voice_5;

    public AudioClip upgradeAudio;
    public AudioClip moneyRolling;
    public AudioClip tapAudio;

    /// <summary>
    /// Chooses which of the five man_voice clips PlayManVoice plays.
    /// </summary>
    public enum ManVoice
    {
        v1,
        v2,
        v3,
        v4,
        v5,
    }
    /// <summary>
    /// Created on first use in audioSource() and never shrunk; sources are reused once their clips
    /// finish.
    /// </summary>
    List<AudioSource> audioSourcesPool;
    /// <summary>
    /// Mixer values are decibels: master is set to 0 dB, and music and effects go to 0 dB when
    /// their saved value is 1 and to -80 dB, the mixer's floor, for any other value. For example, a
    /// saved sound value of 0 silences the effect group.
    /// </summary>
    internal void ReSet()
    {
        int music = SaveData.GetMusicV();
        int sound = SaveData.GetSoundV();
        SetMasterVolume(0);
        SetMusicVolume(music == 1 ? 0 : -80);
        SetEffectVolume(sound == 1 ? 0 : -80);
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        ReSet();
    }
    /// <summary>
    /// The mixer asset must expose parameters with exactly these names ("MasterVolume",
    /// "MusicVolume", "EffectVolume") for the volume setters to reach it.
    /// </summary>
    public void SetMasterVolume(float volume)
    {
        audioMixer.SetFloat("MasterVolume", volume);
    }

    public void SetMusicVolume(float volume)
    {
        audioMixer.SetFloat("MusicVolume", volume);

    }

    public void SetEffectVolume(float volume)
    {
        audioMixer.SetFloat("EffectVolume", volume);

    }

    public void PlayReadyGame()
    {
        audioSource().PlayOneShot(readyGameAudio);
    }

    public void PlayNewDay()
    {
        audioSource().PlayOneShot(newDayClip);
    }

    public void PlayFinishSort()
    {
        audioSource().PlayOneShot(finishSortAudio);
    }
    public void PlayGrabBook()
    {
        audioSource().PlayOneShot(grabAudio);
    }
    public void PlayPlaceBook()
    {
        audioSource().PlayOneShot(placeAudio);
    }
    public void PlayStartGame()
    {
        audioSource().PlayOneShot(jingleAudio);
    }
    public void PlayTap()
    {
        audioSource().PlayOneShot(tapAudio);
    }
    /// <summary>
    /// Levels 1 to 3 map to sortAudio_1 to sortAudio_3; any other level, such as 0 or 4, falls to
    /// default and plays nothing.
    /// </summary>
    public void PlaySortLevel(int _level)
    {
        switch (_level)
        {
            case 1:
                audioSource().PlayOneShot(sortAudio_1);
                break;
            case 2:
                audioSource().PlayOneShot(sortAudio_2);
                break;
            case 3:
                audioSource().PlayOneShot(sortAudio_3);
                break;
            default:
                break;
        }
    }

    public void PlayManVoice(ManVoice _manVoice)
    {
        switch (_manVoice)
        {
            case ManVoice.v1:
                audioSource().PlayOneShot(man_voice_1);
                break;
            case ManVoice.v2:
                audioSource().PlayOneShot(man_voice_2);
                break;
            case ManVoice.v3:
                audioSource().PlayOneShot(man_voice_3);
                break;
            case ManVoice.v4:
                audioSource().PlayOneShot(man_voice_4);
                break;
            case ManVoice.v5:
                audioSource().PlayOneShot(man_voice_5);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Levels 1 to 5 map to comboAudio_1 to comboAudio_5; a combo level of 6 or higher falls to
    /// default and is silent.
    /// </summary>
    public void PlayCombo(int _level)
    {
        switch (_level)
        {
            case 1:
                audioSource().PlayOneShot(comboAudio_1);
                break;
            case 2:
                audioSource().PlayOneShot(comboAudio_2);
                break;
            case 3:
                audioSource().PlayOneShot(comboAudio_3);
                break;
            case 4:
                audioSource().PlayOneShot(comboAudio_4);
                break;
            case 5:
                audioSource().PlayOneShot(comboAudio_5);
                break;
            default:
                break;
        }
    }

    public void PlayUpgrade()
    {
        audioSource().PlayOneShot(upgradeAudio);
    }

    internal void PlayMoneyRolling()
    {
        audioSource().PlayOneShot(moneyRolling);

    }

    /// <summary>
    /// Returns the first idle source in creation order, or a newly made one when every pooled
    /// source is playing, so overlapping sounds each get their own source.
    /// </summary>
    AudioSource audioSource()
    {
        if (audioSourcesPool == null)
        {
            audioSourcesPool = new List<AudioSource>();
        }
        if (findAudioSource() == null)
        {
            return addAudioObj();
        }
        return findAudioSource();
    }

    /// <summary>
    /// Linear scan; returns null when the pool is empty or every source is still playing.
    /// </summary>
    AudioSource findAudioSource()
    {
        AudioSource rt = null;
        foreach (AudioSource item in audioSourcesPool)
        {
            if (!item.isPlaying)
            {
                rt = item;
                break;
            }
        }
        return rt;
    }

    /// <summary>
    /// Each new source lives on a child GameObject of this player, so it is destroyed along with
    /// the player. Its output is routed to the output mixer group so that the mixer volumes set in
    /// ReSet apply to it.
    /// </summary>
    AudioSource addAudioObj()
    {
        GameObject obj = new GameObject("audioSource", typeof(AudioSource));
        obj.transform.SetParent(transform);
        AudioSource s = obj.GetComponent<AudioSource>();
        s.outputAudioMixerGroup = output;
        audioSourcesPool.Add(s);
        return s;
    }
}
