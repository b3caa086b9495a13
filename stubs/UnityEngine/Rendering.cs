// Stand-in for the Unity engine's rendering side: meshes, renderers and materials as plain data,
// cameras, canvases, the animator's parameters and the particle system's play state. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Mesh : Object
    {
        Vector3[] m_Normals = new Vector3[0];
        readonly List<int[]> m_Triangles = new List<int[]>();

        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
        public int subMeshCount { get { return m_Triangles.Count; } }

        public int[] GetTriangles(int submesh) { return (int[])m_Triangles[submesh].Clone(); }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // Submeshes past the current count are created on demand with empty triangle lists,
            // while Unity reports an error when submesh is not below subMeshCount.
            while (m_Triangles.Count <= submesh)
                m_Triangles.Add(new int[0]);
            m_Triangles[submesh] = (int[])triangles.Clone();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }

    public class Renderer : Component
    {
        // Each renderer has its own material, as Renderer.material gives in Unity.
        [System.NonSerialized] public Material material = new Material();

        public Bounds bounds { get { return Physics.BoxOf(transform); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }

        public void SetTrigger(string name) { triggers.Add(name); }

        // A trigger reads as a bool that is true once it is set.
        public bool GetBool(string name) { return triggers.Contains(name); }
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }

        /// <summary>
        /// The play state changes only through Play and Stop here, while Unity also stops a
        /// non-looping system by itself once it has finished.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
