/*
 * Defines a protobuf-net reply that carries char_name and char_desc as required string fields 1
 * and 2. Rank_char and S_char_info hold the same text under different tags.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="S_char_update")]
	public class S_char_update : IExtensible
	{
		/// <summary>
		/// Starts null until it is assigned or decoded.
		/// </summary>
		private string _char_name;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="char_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string char_name
		{
			get { return _char_name; }
			set { _char_name = value; }
		}
		private string _char_desc;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="char_desc", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string char_desc
		{
			get { return _char_desc; }
			set { _char_desc = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
