// Stand-in for TextMesh Pro's TMP_ColorGradient asset (library not available here): a blank placeholder.
using UnityEngine;

namespace TMPro
{
    public class TMP_ColorGradient : ScriptableObject
    {
    }
}
