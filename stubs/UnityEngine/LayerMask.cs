// A plain stand-in for the Unity engine: LayerMask (a bit mask of layers).
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }
    }
}
