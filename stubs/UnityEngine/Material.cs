// The stand-in for the Unity engine: Material and Shader, held by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
        }

        // The stand-in's materials have one texture, "_MainTex".
        public void SetTextureScale(string name, Vector2 scale)
        {
            if (name == "_MainTex")
            {
                mainTextureScale = scale;
            }
        }

        public void SetTextureOffset(string name, Vector2 offset)
        {
            if (name == "_MainTex")
            {
                mainTextureOffset = offset;
            }
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // Every shader name is known; the same name gives the same shader.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }
}
