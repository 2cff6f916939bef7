// A plain stand-in for the Unity engine: AsyncOperation, the handle of Application.LoadLevelAsync.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly int sceneIndex;
        internal AsyncOperation(int sceneIndex) { this.sceneIndex = sceneIndex; }

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }
}
