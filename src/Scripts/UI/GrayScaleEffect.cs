/*
 * Applies a grayscale shader material to an Image and drives its _EffectAmount property from a
 * value in the 0–1 range. Awake creates the material and assigns it to the image. The EffectAmount
 * setter pushes the value to the material only when PropertySetter.SetStruct reports a change. The
 * component also runs in edit mode.
 */
using Assets.Scripts.UI.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Image))]
    public class GrayScaleEffect: MonoBehaviour
    {
        [SerializeField] 
        private Image _image;

        [SerializeField]
        [Range(0, 1)]
        private float _effectAmount;

        private Material _material;

        public float EffectAmount
        {
            get { return _effectAmount; }
            set
            {
                if (PropertySetter.SetStruct(ref _effectAmount, value))
                {
                    UpdateVisuals();
                }
            }
        }

        private void Awake()
        {
            if (_image == null)
            {
                _image = gameObject.GetComponent<Image>();
            }
            // Each component gets its own material instance, so changing one image's amount leaves
            // other images unchanged.
            _material = new Material(Shader.Find("Sprites/GrayScale")) { hideFlags = HideFlags.None };
            // Seeds the shader with the serialized value before the material is attached to the
            // image.
            _material.SetFloat("_EffectAmount", _effectAmount);
            _image.material = _material;
        }

        private void UpdateVisuals()
        {
            if (_image != null)
            {
                // This writes to whatever material the image holds now, which is the one created
                // in Awake unless another has been assigned since.
                _image.material.SetFloat("_EffectAmount", _effectAmount);
            }
        }
    }
}
