/*
 * Loads MainScene in the background while a slider fills, then activates the scene through the
 * scene transition. Activation is held back until both the load and the progress bar have
 * finished.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    [SerializeField]
    Slider p;
    [SerializeField]
    private float loadingSpeed;
    void Start()
    {
        StartCoroutine(loadScene());
    }

    private IEnumerator loadScene()
    {
        AsyncOperation gameScene = SceneManager.LoadSceneAsync("MainScene");
        // With activation off, Unity stops the load's progress at 0.9 until activation is allowed.
        gameScene.allowSceneActivation = false;

        float t = 0f;
        // The loop needs both the load to reach 0.9 and t to reach 1; with loadingSpeed 0.5 the
        // bar takes at least two seconds.
        while (gameScene.progress < 0.9f || t < 1)
        {
            yield return null;
            t += Time.deltaTime * loadingSpeed;
            p.value = t;

        };

        // The scene is activated and the new-day sound plays from the transition's fully black
        // callback.
        SceneTransition.Instance.PlayTransition(()=>
        {
            gameScene.allowSceneActivation = true;
            AudioPlayer.instance.PlayNewDay();
        }, null);
        
    }

}
