// A plain stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.RefreshComponent(this);
            }
        }
        internal override bool IsEnabledFlag { get { return enabledFlag; } }
        internal void SetEnabledSilently(bool value) { enabledFlag = value; }
    }
}
