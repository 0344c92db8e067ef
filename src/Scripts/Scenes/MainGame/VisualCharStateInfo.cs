/*
 * Value-type snapshot of one character cell's visuals: state, position, sizes, text, color and
 * sprite.
 */
using UnityEngine;

namespace Assets.Scripts.Scenes.MainGame
{
    public struct VisualCharStateInfo
    {
        public CharState State;
        public Vector3 TransformPosition;
        public Vector2 RectTransformSizeDelta;
        public string Value;
        public Color TextColor;
        public Vector2 TextRectTransformSizeDelta;
        public Sprite Sprite;
    }
}
