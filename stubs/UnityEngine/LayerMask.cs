// A plain stand-in for the Unity engine: LayerMask (a bit mask of layers; layers named as Unity's built-in ones).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(builtIn, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < builtIn.Length ? builtIn[layer] : ""; }
    }
}
