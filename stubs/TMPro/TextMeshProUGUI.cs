// Stand-in for TextMesh Pro's UI text: it holds its text and draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
