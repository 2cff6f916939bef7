/*
 * Defines protobuf-net contracts for the login request, its reply carrying the character id, and
 * the name/description update request. Each field's ProtoMember tag fixes its wire number, and
 * these must match the server's schema. Every field is marked required, so it is written even when
 * it holds a default value. Each class implements IExtensible and keeps fields it doesn't
 * recognize in extensionObject.
 */
using System;
using ProtoBuf;

namespace poro
{
    [Serializable]
    [ProtoContract(Name = "C_char_login")]
    public class C_char_login : IExtensible
    {
        private string _klsso;
        private int _user_id;
        private string _package_name;
        private string _device_id;
        /// <summary>
        /// Holds unrecognized fields read during deserialization, so they are written back out when
        /// the message is serialized again.
        /// </summary>
        private IExtension extensionObject;

        public C_char_login()
        {
        }

        /// <summary>
        /// Creates the extension store on demand only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Tag 1. Renumbering any tag breaks decoding by the server.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "klsso", DataFormat = DataFormat.Default)]
        public string klsso
        {
            get { return _klsso; }
            set { _klsso = value; }
        }

        /// <summary>
        /// TwosComplement writes a plain varint; a negative id takes ten bytes.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = "user_id", DataFormat = DataFormat.TwosComplement)]
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name = "package_name", DataFormat = DataFormat.Default)]
        public string package_name
        {
            get { return _package_name; }
            set { _package_name = value; }
        }

        /// <summary>
        /// Filled from SystemInfo.deviceUniqueIdentifier by the sender.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = "device_id", DataFormat = DataFormat.Default)]
        public string device_id
        {
            get { return _device_id; }
            set { _device_id = value; }
        }
    }

    [Serializable]
    [ProtoContract(Name = "S_char_login")]
    public class S_char_login : IExtensible
    {
        private int _char_id;
        private IExtension extensionObject;

        public S_char_login()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        /// <summary>
        /// Stored as UserData.id and sent back as char_id in later requests.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = "char_id", DataFormat = DataFormat.TwosComplement)]
        public int char_id
        {
            get { return _char_id; }
            set { _char_id = value; }
        }
    }

    [Serializable]
    [ProtoContract(Name = "C_char_update")]
    public class C_char_update : IExtensible
    {
        private string _klsso;
        private int _user_id;
        private int _char_id;
        private string _char_name;
        private string _char_desc;
        private IExtension extensionObject;

        public C_char_update()
        {
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        [ProtoMember(1, IsRequired = true, Name = "klsso", DataFormat = DataFormat.Default)]
        public string klsso
        {
            get { return _klsso; }
            set { _klsso = value; }
        }

        [ProtoMember(2, IsRequired = true, Name = "user_id", DataFormat = DataFormat.TwosComplement)]
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        /// <summary>
        /// Must carry the char_id from an earlier login reply.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = "char_id", DataFormat = DataFormat.TwosComplement)]
        public int char_id
        {
            get { return _char_id; }
            set { _char_id = value; }
        }

        [ProtoMember(4, IsRequired = true, Name = "char_name", DataFormat = DataFormat.Default)]
        public string char_name
        {
            get { return _char_name; }
            set { _char_name = value; }
        }

        [ProtoMember(5, IsRequired = true, Name = "char_desc", DataFormat = DataFormat.Default)]
        public string char_desc
        {
            get { return _char_desc; }
            set { _char_desc = value; }
        }
    }
}
