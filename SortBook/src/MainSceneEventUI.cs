/*
 * Creates a GameEvents instance on Start and keeps it in a field beside a serialized Text
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainSceneEventUI : MonoBehaviour
{
    [SerializeField] Text content;

    GameEvents gameEvent;

    void Start()
    {
        gameEvent = new GameEvents();
    }


    void Init(GameEvents.MainSceneEvent _type)
    {
    }

    public void OnClickTriggerEvent()
    {
        
    }
}
