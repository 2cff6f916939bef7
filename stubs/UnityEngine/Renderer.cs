// A plain stand-in for the Unity engine: renderers and materials (no drawing; they keep their values).
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool enabledFlag = true;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        // Whether the main camera saw it at the last frame (see PhysicsWorld.Visibility).
        public bool isVisible { get { return seen; } }
        internal bool seen;
        internal override bool IsEnabledFlag { get { return enabledFlag; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }

    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        Vector3[] positions = new Vector3[0];
    }

    public class Shader : Object
    {
        /// <summary>
        /// This always yields a new Shader carrying the name, even for a name no shader has,
        /// whereas Unity's Shader.Find returns null then.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// This copies only these four values, while Unity's copy takes every material property.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }
}
