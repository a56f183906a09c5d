/*
 * Stand-in of the Unity engine (not the engine): the built-in components that the game's
 * scripts use. Nothing is drawn: renderers only keep their flags and what they were given.
 * Colliders are boxes that report a body entering them; there is no collision response.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions;

        public void SetPosition(int index, Vector3 position)
        {
            _positions = _positions ?? new Vector3[2];
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions == null ? Vector3.zero : _positions[index];
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A screen point (pixels, y up) to the world point that lies z in front of the camera,
        /// with a field of view that spans the screen's height at z.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var local = new Vector3((screen.x - Screen.width / 2f) / Screen.height * screen.z, (screen.y - Screen.height / 2f) / Screen.height * screen.z, screen.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal bool Contains(Vector3 point)
        {
            var local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return System.Math.Abs(local.x) <= size.x / 2 && System.Math.Abs(local.y) <= size.y / 2 && System.Math.Abs(local.z) <= size.z / 2;
        }
    }

    public class Collision
    {
        public Collision(Transform transform)
        {
            this.transform = transform;
        }

        public Transform transform { get; private set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;
        internal HashSet<Collider> Inside;

        public void AddRelativeForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity = velocity + transform.rotation * force * (Time.deltaTime / mass);
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }
}
