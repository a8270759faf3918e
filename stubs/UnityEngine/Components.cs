// Stand-in for the Unity engine (UnityEngine): cameras, renderers, physics bodies, particles, meshes and GUI textures, without drawing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get; set; }
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        // A force acts for one physics step of 0.02 s on a body of mass 1.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force * 0.02f;
        }
    }

    public class Collider : Component { public bool isTrigger; }
    public class Collision { }

    /// <summary>Counts what it emits.</summary>
    public class ParticleSystem : Component
    {
        public int emitted;
        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { emitted += count; }
    }

    public class ParticleEmitter : Component
    {
        public int emitted;
        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color) { emitted++; }
    }

    public class Mesh : Object
    {
        public int vertexCount;
        public Color[] colors;
    }

    public class MeshFilter : Component { public Mesh mesh; }

    /// <summary>A texture drawn in a fixed screen rectangle; taps inside it hit it while it shows.</summary>
    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition)
        {
            return gameObject.activeInHierarchy && enabled && pixelInset.Contains(screenPosition);
        }
    }
}
