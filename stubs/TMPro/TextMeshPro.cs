// Stand-in for TextMesh Pro's world-space text component (TMPro.TextMeshPro): it keeps its text, colour, sorting order
// and margins so the game and the host's `look` can read them; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int sortingOrder;
        public Vector4 margin;
    }
}
