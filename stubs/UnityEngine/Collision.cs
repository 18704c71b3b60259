// Stand-in for UnityEngine: Collision, a contact's other collider.
namespace UnityEngine
{
    /// <summary>
    /// The other side of a contact.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
    }
}
