// Stand-in for UnityEngine's asset types (engine not available here): Sprite, Texture, Texture2D, Shader, Material and TextAsset as blank named placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with that name; Unity returns null when no such shader is
        /// available.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset()
            : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }
}
