// Stand-in for UnityEngine: a contact's other collider, its object and rigidbody.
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

        public GameObject gameObject => collider.gameObject;

        public Rigidbody rigidbody => collider.attachedRigidbody;
    }
}
