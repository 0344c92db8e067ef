// Stand-in for UnityEngine.UI's Slider (engine not available here): holds its value within 0..1.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float _value;

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, 0f, 1f); }
        }
    }
}
