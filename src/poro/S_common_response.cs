/*
 * Defines a generic protobuf-net reply with a required retStat, then optional retAct, retDB and
 * retMsg. retDB carries opaque bytes for the caller to interpret.
 */
using System;
using ProtoBuf;

namespace poro
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="S_common_response")]
	public class S_common_response : IExtensible
	{		
		private int _retStat;
		[global::ProtoBuf.ProtoMember(1, IsRequired=true, Name="retStat", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int retStat
		{
			get { return _retStat; }
			set { _retStat = value; }
		}
		private string _retAct = "";
		/// <summary>
		/// The DefaultValue of "" matches the initializer, so protobuf-net omits an empty retAct on
		/// write, and a missing field reads back as "".
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="retAct", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
		public string retAct
		{
			get { return _retAct; }
			set { _retAct = value; }
		}
		/// <summary>
		/// Defaults to null, so a reply without field 3 leaves retDB null rather than an empty
		/// array, and callers must check for null before use.
		/// </summary>
		private byte[] _retDB = null;
		[global::System.ComponentModel.DefaultValue(null)]
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="retDB", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public byte[] retDB
		{
			get { return _retDB; }
			set { _retDB = value; }
		}		
		private string _retMsg = "";
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="retMsg", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
		public string retMsg
		{
			get { return _retMsg; }
			set { _retMsg = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
