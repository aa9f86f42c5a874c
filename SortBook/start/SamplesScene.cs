/*
 * The Samples scene: the library samples (a cube that wanders about, a thousand instanced cubes, a post-process pass on
 * the camera, the string test, the sensitivity label with its slider, the main scene event label) and the I2
 * Localization examples: a button per language, the global parameters, and a text whose callback fills in a colour.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace SortBook.Start
{
    internal static class SamplesScene
    {
        internal static void Make()
        {
            GameObject camObj = Build.Camera().gameObject;
            camObj.Add<PostProcessExample>().PostProcessMat = Build.Load<Material>("Materials/PostProcess");

            GameObject mover = Build.Root("Mover");
            mover.Add<MeshRenderer>();
            mover.Add<BoxCollider>();
            mover.Add<SimpleMoveExample>();

            GameObject cube = Host.Player.MakePrefab("Cube", go => go.Add<MeshRenderer>());
            SimpleGPUInstancingExample instancing = Build.Root("Instancing").Add<SimpleGPUInstancingExample>();
            instancing.Prefab = cube.transform;
            instancing.InstancedMaterial = Build.Load<Material>("Materials/Instanced");

            Build.Root("TestString").Add<TestString>();

            GameObject canvas = Build.Root("Canvas");
            canvas.Add<RectTransform>();
            Slider slider = Build.Child(canvas, "SensitiveSlider").Add<Slider>();
            slider.value = 0.5f;
            ShowSensitive sensitive = Build.Text(canvas, "Sensitive").gameObject.Add<ShowSensitive>().Set("slider", slider);
            Build.Button(canvas, "Show", sensitive.Show);
            MainSceneEventUI eventUI = Build.Child(canvas, "MainSceneEvent").Add<MainSceneEventUI>();
            eventUI.Set("content", Build.Text(eventUI.gameObject, "Content"));
            Build.Button(canvas, "TriggerEvent", eventUI.OnClickTriggerEvent);

            GameObject languages = Build.Child(canvas, "Languages");
            languages.Add<GlobalParametersExample>();
            Example_ChangeLanguage change = languages.Add<Example_ChangeLanguage>();
            Build.Button(languages, "English", change.SetLanguage_English);
            Build.Button(languages, "French", change.SetLanguage_French);
            Build.Button(languages, "Spanish", change.SetLanguage_Spanish);
            Build.Button(languages, "Chinese", () => change.SetLanguage("Chinese"));
            Localized(canvas, "Winner", "Sample/Winner");
            Localize colour = Localized(canvas, "PlayerColor", "Sample/PlayerColor");
            colour.LocalizeCallBack.Target = colour.gameObject.Add<CallbackNotification>();
            colour.LocalizeCallBack.MethodName = "OnModifyLocalization";
            Build.Done();
        }

        static Localize Localized(GameObject parent, string name, string term)
        {
            Localize localize = Build.Text(parent, name).gameObject.Add<Localize>();
            localize.mTerm = term;
            return localize;
        }
    }
}
