// Stand-in for UnityEngine: plain asset types (Texture, Texture2D, Sprite, Material, AudioClip, ScriptableObject).
using System;

namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed partial class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Rect and pivot are ignored here, whereas Unity's sprite keeps them.
            return new Sprite { name = texture != null ? texture.name : string.Empty };
        }
    }

    public partial class Material : Object
    {
        public Material()
        {
        }
    }

    public sealed partial class AudioClip : Object
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Lifecycle.AwakeScriptable(so);
            return so;
        }
    }
}
