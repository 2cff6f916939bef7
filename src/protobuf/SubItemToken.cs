namespace ProtoBuf
{
    /// <summary>
    /// Represents an open "sub-object", allowing creation of nested objects, etc.
    /// </summary>
    public struct SubItemToken {
        /// <summary>
        /// Opaque handle for an open nested item. Only this assembly can create one.
        /// </summary>
        internal readonly int value;
        internal SubItemToken(int value){
            this.value = value;
        }
    }
}
