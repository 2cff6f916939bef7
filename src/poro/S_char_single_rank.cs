/*
 * Defines a protobuf-net reply with a repeated Rank_char list as field 1 and a single required
 * Rank_char, char_info, as field 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="S_char_single_rank")]
	public class S_char_single_rank : IExtensible
	{
		private readonly List<Rank_char> _rank_poro_num = new List<Rank_char>();
		[global::ProtoBuf.ProtoMember(1, Name="rank_poro_num", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<Rank_char> rank_poro_num
		{
			get { return _rank_poro_num; }
		}
		
		/// <summary>
		/// char_info has no initializer, so it stays null until it is set or read from the wire.
		/// </summary>
		private Rank_char _char_info;
		[global::ProtoBuf.ProtoMember(2, IsRequired=true, Name="char_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public Rank_char char_info
		{
			get { return _char_info; }
			set { _char_info = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
