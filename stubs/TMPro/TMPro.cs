// Stand-in for TextMeshPro (TMP_Text, TextMeshProUGUI, TMP_InputField) so the game's scripts run
// without Unity. Not the real TextMeshPro: the components keep the text the scripts set.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>The base of TextMeshPro's text components; where the scene would hold one, a
    /// TextMeshProUGUI is added.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Works as UnityEngine.UI's InputField.</summary>
    public class TMP_InputField : InputField { }
}
