// Stand-in for UnityEngine.UI's RawImage (engine not available here): holds its texture, draws nothing.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        private Texture _texture;

        public Texture texture
        {
            get { return _texture; }
            set { _texture = value; }
        }
    }
}
