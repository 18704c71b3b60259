// Stand-in for UnityEngine: U2D.SpriteAtlas, whose sprites are blank placeholders by name.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name)
        {
            return Resources.Load<Sprite>(this.name + "/" + name);
        }
    }
}
