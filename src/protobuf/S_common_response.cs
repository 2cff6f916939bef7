/*
 * Defines the protobuf envelope that wraps every server reply. retStat is required, while retAct,
 * retDB and retMsg are optional. retDB carries the serialized action-specific message that retAct
 * names.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace protobuf
{
    [Serializable]
    [ProtoContract(Name = "S_common_response")]
    public class S_common_response : IExtensible
    {
        private int _retStat;
        private byte[] _retDB;
        private IExtension extensionObject;
        /// <summary>
        /// Empty-string defaults mean an absent field reads back as "" rather than null.
        /// </summary>
        private string _retAct = string.Empty;
        private string _retMsg = string.Empty;

        public S_common_response()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// parse treats 0 as success.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "retStat", DataFormat = DataFormat.TwosComplement)]
        public int retStat
        {
            get { return _retStat; }
            set { _retStat = value; }
        }

        [DefaultValue("")]
        [ProtoMember(2, IsRequired = false, Name = "retAct", DataFormat = DataFormat.Default)]
        public string retAct
        {
            get { return _retAct; }
            set { _retAct = value; }
        }

        /// <summary>
        /// Stays null when the server omits it.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = "retDB", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public byte[] retDB
        {
            get { return _retDB; }
            set { _retDB = value; }
        }

        /// <summary>
        /// Shown to the player as a toast when retStat is nonzero.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = "retMsg", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string retMsg
        {
            get { return _retMsg; }
            set { _retMsg = value; }
        }
    }
}
