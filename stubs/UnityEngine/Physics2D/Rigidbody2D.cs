// Stand-in for the Unity engine (UnityEngine.Rigidbody2D): a plain point-mass body moved by Physics2D.Simulate.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public enum ForceMode2D
    {
        Impulse = 1
    }

    /// <summary>Mass 1: impulses change the velocity directly; gravity only acts on Dynamic bodies.</summary>
    public sealed class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();

        public Rigidbody2D()
        {
            all.Add(this);
        }

        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second around z.</summary>
        public float angularVelocity { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float gravityScale { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }

        /// <summary>The torque is taken in radians per second and kept in degrees.</summary>
        public void AddTorque(float torque, ForceMode2D mode) { angularVelocity += torque * 57.29578f; }
    }
}
