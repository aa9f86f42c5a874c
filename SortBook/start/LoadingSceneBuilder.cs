/*
 * The Loading scene: the objects that live through the whole run (the game loop with its level manager and audio, and
 * the canvas holding the scene transition and the tutorial), and the loading bar that leads into MainScene.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace SortBook.Start
{
    internal static class LoadingSceneBuilder
    {
        internal static void Make()
        {
            GameObject loop = Build.Root("GameMainLoop");
            loop.Add<GameMainLoop>().ShowFakeAd = true;
            loop.Add<LevelManager>();
            AudioPlayer audio = loop.Add<AudioPlayer>();
            audio.audioMixer = Build.Load<AudioMixer>("Audio/Mixer");
            foreach (FieldInfo f in typeof(AudioPlayer).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Build.Load<AudioClip>("Audio/" + f.Name));

            GameObject canvas = Build.Root("PersistentCanvas");
            GameObject fade = Build.Child(canvas, "SceneTransition");
            Animation clips = fade.Add<Animation>();
            clips.playAutomatically = false;
            clips.AddClip("SceneTransitionFadeIn", 0.5f).Event(0.5f, "OnTotalBlack");
            clips.AddClip("SceneTransitionFadeOut", 0.5f).Event(0.5f, "FinishAnima");
            clips.AddClip("SceneTransitionIdle", 0.1f);
            fade.Add<SceneTransition>().Set("m_animation", clips);
            Build.Child(canvas, "Tutorial").Add<Tutorial>().Set("dialogs", Build.Load<TutorialDialogSet>("ConfigSets/TutorialDialogSet"));

            GameObject loading = Build.Root("Loading");
            Slider bar = Build.Child(loading, "LoadingBar").Add<Slider>();
            loading.Add<LoadingScene>().Set("p", bar).Set("loadingSpeed", 1f);
            Build.Done();
        }
    }
}
