// A plain stand-in for the Unity engine, which cannot run here: the components that the game uses.
// The frame loop moves the bodies and fires the triggers; nothing is drawn.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class ParticleSystem : Component
    {
        public float startSize, emissionRate, startSpeed;
        public bool enableEmission = true;
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;

        float m_FillAmount = 1;
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
