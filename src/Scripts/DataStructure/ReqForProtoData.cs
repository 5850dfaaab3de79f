/*
 * Five data classes hold configuration records: talents, tasks, tower-defence entries, unlocks and
 * VIP subscriptions. Each record can be filled from XML child elements through InitAttributes, or
 * from bytes through ToStruct and ToStructReader, and turned back into bytes through ToDataSteam
 * and ToDataSteamWriter. In each class the writer and the reader handle the same fields in the
 * same order and with the same widths, so bytes from ToDataSteam can be loaded by ToStruct on a
 * new instance. The ref-taking Writer and Reader variants work on a stream the caller supplies, so
 * several records can be written or read one after another in one buffer. The wrapper methods
 * create and dispose a stream of their own.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System;
using DataAnalysis;

namespace UNetPkg
{
		/// <summary>
		/// Talent record; its binary layout is the fifteen properties in the order
		/// ToDataSteamWriter writes them, with multiple as the only float.
		/// </summary>
		public class TalentTemplate
		{
			private int _Id;
			private string _Name;
			private int _Type;
			private int _Buff;
			private int _Growth;
			private string _Icon;
			private string _Desc;
			private int _EvolutionLv;
			private int _EvolutionTalent;
			private int _Probability;
			private float _multiple;
			private int _trigger;
			private int _Effect;
			private int _Loot;
			private int _price;

			public TalentTemplate()
			{
				
			}

			public int Id
			{
				get{ return _Id; }
				set{ _Id = value; }
			}

			public string Name
			{
				get{ return _Name; }
				set{ _Name = value; }
			}

			public int Type
			{
				get{ return _Type; }
				set{ _Type = value; }
			}

			public int Buff
			{
				get{ return _Buff; }
				set{ _Buff = value; }
			}

			public int Growth
			{
				get{ return _Growth; }
				set{ _Growth = value; }
			}

			public string Icon
			{
				get{ return _Icon; }
				set{ _Icon = value; }
			}

			public string Desc
			{
				get{ return _Desc; }
				set{ _Desc = value; }
			}

			public int EvolutionLv
			{
				get{ return _EvolutionLv; }
				set{ _EvolutionLv = value; }
			}

			public int EvolutionTalent
			{
				get{ return _EvolutionTalent; }
				set{ _EvolutionTalent = value; }
			}

			public int Probability
			{
				get{ return _Probability; }
				set{ _Probability = value; }
			}

			public float multiple
			{
				get{ return _multiple; }
				set{ _multiple = value; }
			}

			public int trigger
			{
				get{ return _trigger; }
				set{ _trigger = value; }
			}

			public int Effect
			{
				get{ return _Effect; }
				set{ _Effect = value; }
			}

			public int Loot
			{
				get{ return _Loot; }
				set{ _Loot = value; }
			}

			public int price
			{
				get{ return _price; }
				set{ _price = value; }
			}

			/// <summary>
			/// Writes every field into a new writer and stores the writer's GetBuffer result in
			/// result before disposing the writer. The return value is result.Length, so a caller
			/// gets the byte count without checking the array.
			/// </summary>
			public int ToDataSteam(out byte[] result)
			{
				ByteStreamWriter bsw = new ByteStreamWriter();
				
				ToDataSteamWriter(ref bsw);
				
				result = bsw.GetBuffer ();
				bsw.Dispose ();
				return result.Length;
			}

			/// <summary>
			/// Reads from the start of data with a reader of its own, so data must begin with a
			/// record in exactly the layout ToDataSteamWriter produces; any bytes after the last
			/// field are left unread.
			/// </summary>
			public void ToStruct(byte[] data)
			{
				ByteStreamReader bsr = new ByteStreamReader(data);
				ToStructReader(ref bsr);
				
				bsr.Dispose ();
			}

			/// <summary>
			/// The order and width here must match ToStructReader line for line. Adding, removing
			/// or reordering a field on only one side shifts every later read, for example turning
			/// the bits of multiple into trigger's value.
			/// </summary>
			public void ToDataSteamWriter(ref ByteStreamWriter bsw)
			{
				bsw.WriteInt(Id);
				bsw.WriteUTF8WithLength(Name);
				bsw.WriteInt(Type);
				bsw.WriteInt(Buff);
				bsw.WriteInt(Growth);
				bsw.WriteUTF8WithLength(Icon);
				bsw.WriteUTF8WithLength(Desc);
				bsw.WriteInt(EvolutionLv);
				bsw.WriteInt(EvolutionTalent);
				bsw.WriteInt(Probability);
				bsw.WriteFloat(multiple);
				bsw.WriteInt(trigger);
				bsw.WriteInt(Effect);
				bsw.WriteInt(Loot);
				bsw.WriteInt(price);
			}

			/// <summary>
			/// Mirror of ToDataSteamWriter; each call advances the shared reader, so after this
			/// returns bsr sits at the first byte past this record.
			/// </summary>
			public void ToStructReader(ref ByteStreamReader bsr)
			{
				Id = bsr.ReadInt();
				Name = bsr.ReadUTF8WithLength();
				Type = bsr.ReadInt();
				Buff = bsr.ReadInt();
				Growth = bsr.ReadInt();
				Icon = bsr.ReadUTF8WithLength();
				Desc = bsr.ReadUTF8WithLength();
				EvolutionLv = bsr.ReadInt();
				EvolutionTalent = bsr.ReadInt();
				Probability = bsr.ReadInt();
				multiple = bsr.ReadFloat();
				trigger = bsr.ReadInt();
				Effect = bsr.ReadInt();
				Loot = bsr.ReadInt();
				price = bsr.ReadInt();
			}

			/// <summary>
			/// Compares each node's element name case-sensitively with a property name and assigns
			/// on a match; nodes with any other name are skipped. A property with no matching node
			/// keeps its current value, which is 0 or null on a fresh instance, and a repeated node
			/// overwrites earlier ones. int.Parse uses the current culture and throws on empty or
			/// non-numeric text or values beyond int range. String properties take InnerXml, so
			/// escaped characters stay as markup, for example "a &amp;amp; b".
			/// </summary>
			public void InitAttributes(XmlNodeList nodeList)
			{
				for( int i = 0; i < nodeList.Count; ++i)
				{
					if( nodeList[i].Name == "Id" )
						Id = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Name" )
						Name = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Type" )
						Type = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Buff" )
						Buff = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Growth" )
						Growth = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Icon" )
						Icon = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Desc" )
						Desc = nodeList[i].InnerXml;
					if( nodeList[i].Name == "EvolutionLv" )
						EvolutionLv = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "EvolutionTalent" )
						EvolutionTalent = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Probability" )
						Probability = int.Parse(nodeList[i].InnerXml );
					// The invariant culture makes "1.5" parse as 1.5 even when the device locale
					// uses a comma as decimal separator.
					if( nodeList[i].Name == "multiple" )
						multiple = float.Parse(nodeList[i].InnerXml, System.Globalization.CultureInfo.InvariantCulture );
					if( nodeList[i].Name == "trigger" )
						trigger = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Effect" )
						Effect = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Loot" )
						Loot = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "price" )
						price = int.Parse(nodeList[i].InnerXml );
				}
			}
		}

		/// <summary>
		/// Task record; its binary layout mixes ints and length-prefixed strings in the order shown
		/// in ToDataSteamWriter, ending with Name.
		/// </summary>
		public class TaskTemplate
		{
			private int _Id;
			private int _Type;
			private string _Text;
			private string _Condition;
			private string _Award;
			private string _Icon;
			private int _Subtype;
			private int _Unlock;
			private int _AchiveFeature;
			private string _Name;

			public TaskTemplate()
			{
				
			}

			public int Id
			{
				get{ return _Id; }
				set{ _Id = value; }
			}

			/// <summary>
			/// Read-only second name for the same backing field as Id; it is not written or read
			/// separately in the byte layout.
			/// </summary>
			public int TaskId
			{
				get{ return _Id; }
			}

			public int Type
			{
				get{ return _Type; }
				set{ _Type = value; }
			}

			public string Text
			{
				get{ return _Text; }
				set{ _Text = value; }
			}

			public string Condition
			{
				get{ return _Condition; }
				set{ _Condition = value; }
			}

			public string Award
			{
				get{ return _Award; }
				set{ _Award = value; }
			}

			public string Icon
			{
				get{ return _Icon; }
				set{ _Icon = value; }
			}

			public int Subtype
			{
				get{ return _Subtype; }
				set{ _Subtype = value; }
			}

			public int Unlock
			{
				get{ return _Unlock; }
				set{ _Unlock = value; }
			}

			public int AchiveFeature
			{
				get{ return _AchiveFeature; }
				set{ _AchiveFeature = value; }
			}

			public string Name
			{
				get{ return _Name; }
				set{ _Name = value; }
			}

			/// <summary>
			/// Same pattern as the other templates: serialize into a private writer, keep the
			/// buffer, dispose, and return its length.
			/// </summary>
			public int ToDataSteam(out byte[] result)
			{
				ByteStreamWriter bsw = new ByteStreamWriter();
				
				ToDataSteamWriter(ref bsw);
				
				result = bsw.GetBuffer ();
				bsw.Dispose ();
				return result.Length;
			}

			public void ToStruct(byte[] data)
			{
				ByteStreamReader bsr = new ByteStreamReader(data);
				ToStructReader(ref bsr);
				
				bsr.Dispose ();
			}

			/// <summary>
			/// Must stay in step with ToStructReader; Name is last here, while XML loading does not
			/// depend on element order.
			/// </summary>
			public void ToDataSteamWriter(ref ByteStreamWriter bsw)
			{
				bsw.WriteInt(Id);
				bsw.WriteInt(Type);
				bsw.WriteUTF8WithLength(Text);
				bsw.WriteUTF8WithLength(Condition);
				bsw.WriteUTF8WithLength(Award);
				bsw.WriteUTF8WithLength(Icon);
				bsw.WriteInt(Subtype);
				bsw.WriteInt(Unlock);
				bsw.WriteInt(AchiveFeature);
				bsw.WriteUTF8WithLength(Name);
			}

			/// <summary>
			/// Reads the four strings Text, Condition, Award and Icon back to back, so a wrong
			/// length prefix in one moves every field after it.
			/// </summary>
			public void ToStructReader(ref ByteStreamReader bsr)
			{
				Id = bsr.ReadInt();
				Type = bsr.ReadInt();
				Text = bsr.ReadUTF8WithLength();
				Condition = bsr.ReadUTF8WithLength();
				Award = bsr.ReadUTF8WithLength();
				Icon = bsr.ReadUTF8WithLength();
				Subtype = bsr.ReadInt();
				Unlock = bsr.ReadInt();
				AchiveFeature = bsr.ReadInt();
				Name = bsr.ReadUTF8WithLength();
			}

			/// <summary>
			/// Same matching rules as the other InitAttributes methods: unknown nodes are ignored
			/// and missing ones leave the old value.
			/// </summary>
			public void InitAttributes(XmlNodeList nodeList)
			{
				for( int i = 0; i < nodeList.Count; ++i)
				{
					if( nodeList[i].Name == "Id" )
						Id = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Type" )
						Type = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Text" )
						Text = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Condition" )
						Condition = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Award" )
						Award = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Icon" )
						Icon = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Subtype" )
						Subtype = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Unlock" )
						Unlock = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "AchiveFeature" )
						AchiveFeature = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Name" )
						Name = nodeList[i].InnerXml;
				}
			}
		}

		/// <summary>
		/// Tower-defence record; offset, EventAfx and Resources are kept as raw strings, and no
		/// code shown here parses them further.
		/// </summary>
		public class TowerDefenceTemplate
		{
			private int _Id;
			private string _Name;
			private int _hp;
			private int _level;
			private string _offset;
			private string _EventAfx;
			private string _Resources;

			public TowerDefenceTemplate()
			{
				
			}

			public int Id
			{
				get{ return _Id; }
				set{ _Id = value; }
			}

			public string Name
			{
				get{ return _Name; }
				set{ _Name = value; }
			}

			public int hp
			{
				get{ return _hp; }
				set{ _hp = value; }
			}

			public int level
			{
				get{ return _level; }
				set{ _level = value; }
			}

			public string offset
			{
				get{ return _offset; }
				set{ _offset = value; }
			}

			public string EventAfx
			{
				get{ return _EventAfx; }
				set{ _EventAfx = value; }
			}

			public string Resources
			{
				get{ return _Resources; }
				set{ _Resources = value; }
			}

			/// <summary>
			/// Returns the byte count of the serialized record, which is also result.Length.
			/// </summary>
			public int ToDataSteam(out byte[] result)
			{
				ByteStreamWriter bsw = new ByteStreamWriter();
				
				ToDataSteamWriter(ref bsw);
				
				result = bsw.GetBuffer ();
				bsw.Dispose ();
				return result.Length;
			}

			public void ToStruct(byte[] data)
			{
				ByteStreamReader bsr = new ByteStreamReader(data);
				ToStructReader(ref bsr);
				
				bsr.Dispose ();
			}

			/// <summary>
			/// Layout: int, string, int, int, then three strings. ToStructReader must read the same
			/// sequence.
			/// </summary>
			public void ToDataSteamWriter(ref ByteStreamWriter bsw)
			{
				bsw.WriteInt(Id);
				bsw.WriteUTF8WithLength(Name);
				bsw.WriteInt(hp);
				bsw.WriteInt(level);
				bsw.WriteUTF8WithLength(offset);
				bsw.WriteUTF8WithLength(EventAfx);
				bsw.WriteUTF8WithLength(Resources);
			}

			public void ToStructReader(ref ByteStreamReader bsr)
			{
				Id = bsr.ReadInt();
				Name = bsr.ReadUTF8WithLength();
				hp = bsr.ReadInt();
				level = bsr.ReadInt();
				offset = bsr.ReadUTF8WithLength();
				EventAfx = bsr.ReadUTF8WithLength();
				Resources = bsr.ReadUTF8WithLength();
			}

			/// <summary>
			/// Matching is on exact lowercase names for hp, level and offset; an element named "HP"
			/// or "Level" would be skipped without error.
			/// </summary>
			public void InitAttributes(XmlNodeList nodeList)
			{
				for( int i = 0; i < nodeList.Count; ++i)
				{
					if( nodeList[i].Name == "Id" )
						Id = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Name" )
						Name = nodeList[i].InnerXml;
					if( nodeList[i].Name == "hp" )
						hp = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "level" )
						level = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "offset" )
						offset = nodeList[i].InnerXml;
					if( nodeList[i].Name == "EventAfx" )
						EventAfx = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Resources" )
						Resources = nodeList[i].InnerXml;
				}
			}
		}

		/// <summary>
		/// Unlock record; five ints followed by one string, so in the byte layout desc is the only
		/// field of variable length.
		/// </summary>
		public class UnlockTemplate
		{
			private int _Id;
			private int _Type;
			private int _Condition;
			private int _Val;
			private int _Target;
			private string _desc;

			public UnlockTemplate()
			{
				
			}

			public int Id
			{
				get{ return _Id; }
				set{ _Id = value; }
			}

			public int Type
			{
				get{ return _Type; }
				set{ _Type = value; }
			}

			public int Condition
			{
				get{ return _Condition; }
				set{ _Condition = value; }
			}

			public int Val
			{
				get{ return _Val; }
				set{ _Val = value; }
			}

			public int Target
			{
				get{ return _Target; }
				set{ _Target = value; }
			}

			public string desc
			{
				get{ return _desc; }
				set{ _desc = value; }
			}

			/// <summary>
			/// Serializes through a private writer that is disposed before returning; result keeps
			/// the bytes.
			/// </summary>
			public int ToDataSteam(out byte[] result)
			{
				ByteStreamWriter bsw = new ByteStreamWriter();
				
				ToDataSteamWriter(ref bsw);
				
				result = bsw.GetBuffer ();
				bsw.Dispose ();
				return result.Length;
			}

			public void ToStruct(byte[] data)
			{
				ByteStreamReader bsr = new ByteStreamReader(data);
				ToStructReader(ref bsr);
				
				bsr.Dispose ();
			}

			/// <summary>
			/// Order here defines the wire layout; ToStructReader reads the same five ints and then
			/// desc.
			/// </summary>
			public void ToDataSteamWriter(ref ByteStreamWriter bsw)
			{
				bsw.WriteInt(Id);
				bsw.WriteInt(Type);
				bsw.WriteInt(Condition);
				bsw.WriteInt(Val);
				bsw.WriteInt(Target);
				bsw.WriteUTF8WithLength(desc);
			}

			public void ToStructReader(ref ByteStreamReader bsr)
			{
				Id = bsr.ReadInt();
				Type = bsr.ReadInt();
				Condition = bsr.ReadInt();
				Val = bsr.ReadInt();
				Target = bsr.ReadInt();
				desc = bsr.ReadUTF8WithLength();
			}

			/// <summary>
			/// An empty Val or Condition element makes int.Parse throw and stops the loop, so later
			/// nodes in the list are not applied.
			/// </summary>
			public void InitAttributes(XmlNodeList nodeList)
			{
				for( int i = 0; i < nodeList.Count; ++i)
				{
					if( nodeList[i].Name == "Id" )
						Id = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Type" )
						Type = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Condition" )
						Condition = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Val" )
						Val = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Target" )
						Target = int.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "desc" )
						desc = nodeList[i].InnerXml;
				}
			}
		}

		/// <summary>
		/// VIP subscription record; unlike the other templates its ID and Type are shorts, and its
		/// element name is "ID" in upper case.
		/// </summary>
		public class VIPSubscriptionTemplate
		{		
			private short _ID;
			private short _Type;
			private string _Title;
			private string _Desc;
			private string _Icon;
			private string _Effect;

			public VIPSubscriptionTemplate()
			{
				
			}		
		
			public short ID
			{
				get{ return _ID; }
				set{ _ID = value; }
			}

			public short Type
			{
				get{ return _Type; }
				set{ _Type = value; }
			}

			public string Title
			{
				get{ return _Title; }
				set{ _Title = value; }
			}

			public string Desc
			{
				get{ return _Desc; }
				set{ _Desc = value; }
			}

			public string Icon
			{
				get{ return _Icon; }
				set{ _Icon = value; }
			}

			public string Effect
			{
				get{ return _Effect; }
				set{ _Effect = value; }
			}


			/// <summary>
			/// Same wrapper as the other templates; the returned count includes the two short
			/// fields and the four length-prefixed strings.
			/// </summary>
			public int ToDataSteam(out byte[] result)
			{
				ByteStreamWriter bsw = new ByteStreamWriter();
				
				ToDataSteamWriter(ref bsw);
				
				result = bsw.GetBuffer ();
				bsw.Dispose ();
				return result.Length;
			}

			public void ToStruct(byte[] data)
			{
				ByteStreamReader bsr = new ByteStreamReader(data);
				ToStructReader(ref bsr);
				
				bsr.Dispose ();
			}
		
			/// <summary>
			/// ID and Type go out through WriteShort, so the reader must use ReadShort for both.
			/// Reading them with ReadInt would misalign every string that follows.
			/// </summary>
			public void ToDataSteamWriter(ref ByteStreamWriter bsw)
			{
				bsw.WriteShort(ID);
				bsw.WriteShort(Type);
				bsw.WriteUTF8WithLength(Title);
				bsw.WriteUTF8WithLength(Desc);
				bsw.WriteUTF8WithLength(Icon);
				bsw.WriteUTF8WithLength(Effect);
			}

			/// <summary>
			/// Mirror of ToDataSteamWriter, reading two shorts then Title, Desc, Icon and Effect in
			/// that order.
			/// </summary>
			public void ToStructReader(ref ByteStreamReader bsr)
			{
				ID = bsr.ReadShort();
				Type = bsr.ReadShort();
				Title = bsr.ReadUTF8WithLength();
				Desc = bsr.ReadUTF8WithLength();
				Icon = bsr.ReadUTF8WithLength();
				Effect = bsr.ReadUTF8WithLength();
			}

			/// <summary>
			/// short.Parse accepts only -32768 to 32767, so a value such as "40000" throws. The
			/// match is on "ID", so an element spelled "Id", as the other templates use, is ignored
			/// here and ID stays unchanged.
			/// </summary>
			public void InitAttributes(XmlNodeList nodeList)
			{
				for( int i = 0; i < nodeList.Count; ++i)
				{
					if( nodeList[i].Name == "ID" )
						ID = short.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Type" )
						Type = short.Parse(nodeList[i].InnerXml );
					if( nodeList[i].Name == "Title" )
						Title = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Desc" )
						Desc = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Icon" )
						Icon = nodeList[i].InnerXml;
					if( nodeList[i].Name == "Effect" )
						Effect = nodeList[i].InnerXml;
				}
			}
		}
	
}
