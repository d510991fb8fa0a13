// Stand-in for Unity's physics, only as far as the game uses it: axis-aligned box colliders and a
// character controller whose Move walks on the ground plane y = 0 and reports what it touches.
// Nothing blocks or slides.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class ControllerColliderHit
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    /// <summary>Its box runs from position.y up to position.y + height, radius across.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public bool isGrounded { get; private set; }
        readonly HashSet<BoxCollider> inside = new HashSet<BoxCollider>();

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded) p.y = 0f;
            transform.position = p;

            Vector3 centre = p + new Vector3(0, height / 2, 0);
            foreach (BoxCollider box in PlayerLoop.components.OfType<BoxCollider>().ToArray())
            {
                if (box.gameObject == gameObject || !box.enabled || !box.gameObject.activeInHierarchy) continue;
                Vector3 min = box.transform.position + box.center - box.size * 0.5f;
                Vector3 max = box.transform.position + box.center + box.size * 0.5f;
                bool overlaps = p.x - radius < max.x && p.x + radius > min.x
                    && p.y < max.y && p.y + height > min.y
                    && p.z - radius < max.z && p.z + radius > min.z;
                if (!overlaps)
                {
                    inside.Remove(box);
                }
                else if (box.isTrigger)
                {
                    if (inside.Add(box))
                    {
                        PlayerLoop.SendToObject(box.gameObject, "OnTriggerEnter", this);
                        PlayerLoop.SendToObject(gameObject, "OnTriggerEnter", box);
                    }
                }
                else
                {
                    Vector3 nearest = new Vector3(Mathf.Clamp(centre.x, min.x, max.x),
                        Mathf.Clamp(centre.y, min.y, max.y), Mathf.Clamp(centre.z, min.z, max.z));
                    PlayerLoop.SendToObject(gameObject, "OnControllerColliderHit",
                        new ControllerColliderHit { gameObject = box.gameObject, point = nearest });
                }
            }
        }
    }
}
