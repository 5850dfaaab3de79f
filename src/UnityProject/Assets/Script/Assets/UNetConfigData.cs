/*
 * Holds flat configuration records for chapter stages, keyed data entries, two task kinds, gifts
 * and heroes. Each record is a class of private fields behind plain get/set properties. Every
 * class fills itself in one of two ways: InitAttributes copies values from a list of XML nodes,
 * and ToStruct or ToStructReader decodes them from bytes that ToDataSteam or ToDataSteamWriter
 * produced. The binary layout carries no field names or tags, so writer and reader agree only
 * because both methods in a class visit the same properties in the same order with the same
 * read/write pair. The XML path matches nodes by name instead, so node order there does not
 * matter.
 */
namespace UNetPkg
{
	/// <summary>
	/// Stage record of eighteen values: five ints (ChapterID, StageType, EventActivities,
	/// startFragment, TowerDefneceID) and thirteen strings. MainBattleenemyID and StarCount are
	/// strings, so any numeric use of them needs parsing by the caller.
	/// </summary>
	public class CottageTemplate
	{
		/// <summary>
		/// Backing fields start at 0 for ints and null for strings, and keep those values for any
		/// property whose node is absent from the XML list.
		/// </summary>
		private int _ChapterID;
		private int _StageType;
		private string _ChapterName;
		private string _MusicName;
		private string _StageDesc;
		private string _expend;
		private int _EventActivities;
		private string _MainBattleenemyID;
		private string _ThemeSpriteName;
		private string _StarCount;
		private string _musicBG;
		private string _scence;
		private string _musicbeat;
		private int _startFragment;
		private int _TowerDefneceID;
		private string _assess;
		private string _specialneeds;
		private string _startItem;

		public int ChapterID
		{
			get { return _ChapterID; }
			set { this._ChapterID = value; }
		}

		public int StageType
		{
			get { return _StageType; }
			set { this._StageType = value; }
		}

		public string ChapterName
		{
			get { return _ChapterName; }
			set { this._ChapterName = value; }
		}

		public string MusicName
		{
			get { return _MusicName; }
			set { this._MusicName = value; }
		}

		public string StageDesc
		{
			get { return _StageDesc; }
			set { this._StageDesc = value; }
		}

		public string expend
		{
			get { return _expend; }
			set { this._expend = value; }
		}

		public int EventActivities
		{
			get { return _EventActivities; }
			set { this._EventActivities = value; }
		}

		public string MainBattleenemyID
		{
			get { return _MainBattleenemyID; }
			set { this._MainBattleenemyID = value; }
		}

		public string ThemeSpriteName
		{
			get { return _ThemeSpriteName; }
			set { this._ThemeSpriteName = value; }
		}

		public string StarCount
		{
			get { return _StarCount; }
			set { this._StarCount = value; }
		}

		public string musicBG
		{
			get { return _musicBG; }
			set { this._musicBG = value; }
		}

		public string scence
		{
			get { return _scence; }
			set { this._scence = value; }
		}

		public string musicbeat
		{
			get { return _musicbeat; }
			set { this._musicbeat = value; }
		}

		public int startFragment
		{
			get { return _startFragment; }
			set { this._startFragment = value; }
		}

		public int TowerDefneceID
		{
			get { return _TowerDefneceID; }
			set { this._TowerDefneceID = value; }
		}

		public string assess
		{
			get { return _assess; }
			set { this._assess = value; }
		}

		public string specialneeds
		{
			get { return _specialneeds; }
			set { this._specialneeds = value; }
		}

		public string startItem
		{
			get { return _startItem; }
			set { this._startItem = value; }
		}

		/// <summary>
		/// Serializes this record alone by running ToDataSteamWriter on a fresh writer, passes the
		/// writer's buffer out through result, then disposes the writer. The return value is
		/// result.Length, the length of whatever array GetBuffer hands back.
		/// </summary>
		public int ToDataSteam(out byte[] result)
		{
			ByteStreamWriter bsw = new ByteStreamWriter();
			ToDataSteamWriter(ref bsw);
			result = bsw.GetBuffer();
			bsw.Dispose();
			return result.Length;
		}

		/// <summary>
		/// Overwrites every property from data, starting at its first byte. The array must hold a
		/// record laid out as ToDataSteamWriter writes it; the reader has no names or markers to
		/// catch a shifted or foreign layout.
		/// </summary>
		public void ToStruct(byte[] data)
		{
			ByteStreamReader bsr = new ByteStreamReader(data);
			ToStructReader(ref bsr);
			bsr.Dispose();
		}
			
		/// <summary>
		/// Fixed order: int, int, four strings, int, six strings, two ints, three strings.
		/// ToStructReader reads in exactly this sequence. Adding, dropping or reordering a field
		/// here without the same change there shifts every later read. For example, swapping
		/// StageDesc and EventActivities would make the reader take string bytes as an int.
		/// </summary>
		public void ToDataSteamWriter(ref ByteStreamWriter bsw)
		{
			bsw.WriteInt(ChapterID);
			bsw.WriteInt(StageType);
			bsw.WriteUTF8WithLength(ChapterName);
			bsw.WriteUTF8WithLength(MusicName);
			bsw.WriteUTF8WithLength(StageDesc);
			bsw.WriteUTF8WithLength(expend);
			bsw.WriteInt(EventActivities);
			bsw.WriteUTF8WithLength(MainBattleenemyID);
			bsw.WriteUTF8WithLength(ThemeSpriteName);
			bsw.WriteUTF8WithLength(StarCount);
			bsw.WriteUTF8WithLength(musicBG);
			bsw.WriteUTF8WithLength( scence);
			bsw.WriteUTF8WithLength( musicbeat);
			bsw.WriteInt(startFragment);
			bsw.WriteInt(TowerDefneceID);
			bsw.WriteUTF8WithLength( assess);
			bsw.WriteUTF8WithLength( specialneeds);
			bsw.WriteUTF8WithLength( startItem);
		}

		/// <summary>
		/// Mirror of ToDataSteamWriter, one read per property in the same order. The reader is
		/// passed by ref, so any state it changes while reading is visible in the caller's reader
		/// afterwards.
		/// </summary>
		public void ToStructReader(ref ByteStreamReader bsr)
		{
			ChapterID =  bsr.ReadInt();
			StageType =  bsr.ReadInt();
			ChapterName =  bsr.ReadUTF8WithLength();
			MusicName =  bsr.ReadUTF8WithLength();
			StageDesc =  bsr.ReadUTF8WithLength();
			expend =  bsr.ReadUTF8WithLength();
			EventActivities =  bsr.ReadInt();
			MainBattleenemyID =  bsr.ReadUTF8WithLength();
			ThemeSpriteName =  bsr.ReadUTF8WithLength();
			StarCount =  bsr.ReadUTF8WithLength();
			musicBG =  bsr.ReadUTF8WithLength();
			scence =  bsr.ReadUTF8WithLength();
			musicbeat =  bsr.ReadUTF8WithLength();
			startFragment =  bsr.ReadInt();
			TowerDefneceID =  bsr.ReadInt();
			assess =  bsr.ReadUTF8WithLength();
			specialneeds =  bsr.ReadUTF8WithLength();
			startItem =  bsr.ReadUTF8WithLength();
		}

		/// <summary>
		/// Looks at every node and copies the one whose Name equals a property name. The match is
		/// case-sensitive, so "chapterid" is skipped. Unmatched nodes are ignored, and properties
		/// with no matching node keep their current value. If a name appears twice, the later node
		/// wins, and an empty list changes nothing.
		/// </summary>
		public void InitAttributes(System.Xml.XmlNodeList nodeList)
		{
			for (int nodeIndex = 0; nodeIndex < nodeList.Count; nodeIndex++)
			{
				if (nodeList[nodeIndex].Name == "ChapterID")
				{
					// int.Parse with default settings accepts surrounding whitespace, so " 12 "
					// gives 12. It throws FormatException for "" or "1.5" and OverflowException
					// past int range, which ends the loop with the earlier properties already
					// assigned.
					ChapterID = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "StageType")
				{
					StageType = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "ChapterName")
				{
					// InnerXml returns markup, not decoded text. A value written as "A &amp; B"
					// arrives still escaped, and any child elements come through as tag text.
					ChapterName = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "MusicName")
				{
					MusicName = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "StageDesc")
				{
					StageDesc = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "expend")
				{
					expend = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "EventActivities")
				{
					EventActivities = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "MainBattleenemyID")
				{
					MainBattleenemyID = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "ThemeSpriteName")
				{
					ThemeSpriteName = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "StarCount")
				{
					StarCount = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "musicBG")
				{
					musicBG = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "scence")
				{
					scence = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "musicbeat")
				{
					musicbeat = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "startFragment")
				{
					startFragment = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "TowerDefneceID")
				{
					TowerDefneceID = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "assess")
				{
					assess = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "specialneeds")
				{
					specialneeds = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "startItem")
				{
					startItem = nodeList[nodeIndex].InnerXml;
					continue;
				}
			}
		}
	}
}



namespace UNetPkg
{
	/// <summary>
	/// Keyed entry of two strings, ID and DATA, plus a short Type. It is the only record here that
	/// uses the short write/read pair, so Type must stay a short on both sides to keep the layout
	/// aligned.
	/// </summary>
	public class DataConfigTemplate
	{
		private string _ID;
		private string _DATA;
		private short _Type;

		public string ID
		{
			get { return _ID; }
			set { this._ID = value; }
		}

		public string DATA
		{
			get { return _DATA; }
			set { this._DATA = value; }
		}

		public short Type
		{
			get { return _Type; }
			set { this._Type = value; }
		}

		/// <summary>
		/// Same wrapper as in the other records: it serializes into a fresh writer, returns the
		/// buffer through result and gives back result.Length.
		/// </summary>
		public int ToDataSteam(out byte[] result)
		{
			ByteStreamWriter bsw = new ByteStreamWriter();
			ToDataSteamWriter(ref bsw);
			result = bsw.GetBuffer();
			bsw.Dispose();
			return result.Length;
		}

		public void ToStruct(byte[] data)
		{
			ByteStreamReader bsr = new ByteStreamReader(data);
			ToStructReader(ref bsr);
			bsr.Dispose();
		}
			
		/// <summary>
		/// Order is ID, DATA, Type. ToStructReader must read strings twice and then a short, in
		/// that order.
		/// </summary>
		public void ToDataSteamWriter(ref ByteStreamWriter bsw)
		{
			bsw.WriteUTF8WithLength(ID);
			bsw.WriteUTF8WithLength(DATA);
			bsw.WriteShort(Type);
		}

		public void ToStructReader(ref ByteStreamReader bsr)
		{
			ID =  bsr.ReadUTF8WithLength();
			DATA =  bsr.ReadUTF8WithLength();
			Type =  bsr.ReadShort();
		}

		/// <summary>
		/// Name-matched and case-sensitive, like the other InitAttributes methods. Missing nodes
		/// leave ID, DATA or Type unchanged, and a repeated name keeps the last value.
		/// </summary>
		public void InitAttributes(System.Xml.XmlNodeList nodeList)
		{
			for (int nodeIndex = 0; nodeIndex < nodeList.Count; nodeIndex++)
			{
				if (nodeList[nodeIndex].Name == "ID")
				{
					ID = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "DATA")
				{
					DATA = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Type")
				{
					// short.Parse rejects values outside -32768..32767, so "40000" throws
					// OverflowException even though int.Parse would accept it.
					Type = short.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
			}
		}
	}
}



namespace UNetPkg
{
	/// <summary>
	/// Task record of fifteen values: five ints (Id, Type, Subtype, Unlock, AchiveFeature) and ten
	/// strings. Award1..3 and Amount1..3 are three numbered string pairs and are written and read
	/// as separate fields.
	/// </summary>
	public class FacebookInviteTaskTemplate
	{
		private int _Id;
		private int _Type;
		private string _Text;
		private string _Condition;
		private string _Award1;
		private string _Award2;
		private string _Award3;
		private string _Amount1;
		private string _Amount2;
		private string _Amount3;
		private string _Icon;
		private int _Subtype;
		private int _Unlock;
		private int _AchiveFeature;
		private string _Name;

		public int Id
		{
			get { return _Id; }
			set { this._Id = value; }
		}

		public int Type
		{
			get { return _Type; }
			set { this._Type = value; }
		}

		public string Text
		{
			get { return _Text; }
			set { this._Text = value; }
		}

		public string Condition
		{
			get { return _Condition; }
			set { this._Condition = value; }
		}

		public string Award1
		{
			get { return _Award1; }
			set { this._Award1 = value; }
		}

		public string Award2
		{
			get { return _Award2; }
			set { this._Award2 = value; }
		}

		public string Award3
		{
			get { return _Award3; }
			set { this._Award3 = value; }
		}

		public string Amount1
		{
			get { return _Amount1; }
			set { this._Amount1 = value; }
		}

		public string Amount2
		{
			get { return _Amount2; }
			set { this._Amount2 = value; }
		}

		public string Amount3
		{
			get { return _Amount3; }
			set { this._Amount3 = value; }
		}

		public string Icon
		{
			get { return _Icon; }
			set { this._Icon = value; }
		}

		public int Subtype
		{
			get { return _Subtype; }
			set { this._Subtype = value; }
		}

		public int Unlock
		{
			get { return _Unlock; }
			set { this._Unlock = value; }
		}

		public int AchiveFeature
		{
			get { return _AchiveFeature; }
			set { this._AchiveFeature = value; }
		}

		public string Name
		{
			get { return _Name; }
			set { this._Name = value; }
		}

		/// <summary>
		/// Serializes only this record and returns the length of the array GetBuffer produced, as
		/// in the other records.
		/// </summary>
		public int ToDataSteam(out byte[] result)
		{
			ByteStreamWriter bsw = new ByteStreamWriter();
			ToDataSteamWriter(ref bsw);
			result = bsw.GetBuffer();
			bsw.Dispose();
			return result.Length;
		}

		/// <summary>
		/// Overwrites all fifteen properties from data. The bytes must follow the order in
		/// ToDataSteamWriter below.
		/// </summary>
		public void ToStruct(byte[] data)
		{
			ByteStreamReader bsr = new ByteStreamReader(data);
			ToStructReader(ref bsr);
			bsr.Dispose();
		}
			
		/// <summary>
		/// Order: int, int, nine strings (Text through Icon), three ints, then Name last. Name sits
		/// after the ints here, so a reader that expects it beside Text would misread everything
		/// from that point on.
		/// </summary>
		public void ToDataSteamWriter(ref ByteStreamWriter bsw)
		{
			bsw.WriteInt(Id);
			bsw.WriteInt(Type);
			bsw.WriteUTF8WithLength(Text);
			bsw.WriteUTF8WithLength(Condition);
			bsw.WriteUTF8WithLength(Award1);
			bsw.WriteUTF8WithLength(Award2);
			bsw.WriteUTF8WithLength(Award3);
			bsw.WriteUTF8WithLength(Amount1);
			bsw.WriteUTF8WithLength(Amount2);
			bsw.WriteUTF8WithLength(Amount3);
			bsw.WriteUTF8WithLength(Icon);
			bsw.WriteInt(Subtype);
			bsw.WriteInt(Unlock);
			bsw.WriteInt(AchiveFeature);
			bsw.WriteUTF8WithLength(Name);
		}

		/// <summary>
		/// Reads in the same order the writer above uses. Any change to one method needs the same
		/// change to the other.
		/// </summary>
		public void ToStructReader(ref ByteStreamReader bsr)
		{
			Id =  bsr.ReadInt();
			Type =  bsr.ReadInt();
			Text =  bsr.ReadUTF8WithLength();
			Condition =  bsr.ReadUTF8WithLength();
			Award1 =  bsr.ReadUTF8WithLength();
			Award2 =  bsr.ReadUTF8WithLength();
			Award3 =  bsr.ReadUTF8WithLength();
			Amount1 =  bsr.ReadUTF8WithLength();
			Amount2 =  bsr.ReadUTF8WithLength();
			Amount3 =  bsr.ReadUTF8WithLength();
			Icon =  bsr.ReadUTF8WithLength();
			Subtype =  bsr.ReadInt();
			Unlock =  bsr.ReadInt();
			AchiveFeature =  bsr.ReadInt();
			Name =  bsr.ReadUTF8WithLength();
		}

		/// <summary>
		/// Matches node names exactly against the fifteen property names. Unknown nodes are ignored
		/// and missing ones leave earlier values in place.
		/// </summary>
		public void InitAttributes(System.Xml.XmlNodeList nodeList)
		{
			for (int nodeIndex = 0; nodeIndex < nodeList.Count; nodeIndex++)
			{
				if (nodeList[nodeIndex].Name == "Id")
				{
					// Throws FormatException or OverflowException on text that is not a plain int,
					// such as "" or "1.5". The properties handled before this node stay assigned.
					Id = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Type")
				{
					Type = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Text")
				{
					Text = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Condition")
				{
					Condition = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Award1")
				{
					Award1 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Award2")
				{
					Award2 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Award3")
				{
					Award3 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Amount1")
				{
					Amount1 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Amount2")
				{
					Amount2 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Amount3")
				{
					Amount3 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Icon")
				{
					Icon = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Subtype")
				{
					Subtype = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Unlock")
				{
					Unlock = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "AchiveFeature")
				{
					AchiveFeature = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Name")
				{
					Name = nodeList[nodeIndex].InnerXml;
					continue;
				}
			}
		}
	}
}



namespace UNetPkg
{
	/// <summary>
	/// Has the same fifteen properties, XML names and binary order as FacebookInviteTaskTemplate,
	/// with no shared base type. Changing one class does not change the other. With the layouts as
	/// written, bytes from either class decode field for field into the other.
	/// </summary>
	public class FacebookLikeTaskTemplate
	{
		private int _Id;
		private int _Type;
		private string _Text;
		private string _Condition;
		private string _Award1;
		private string _Award2;
		private string _Award3;
		private string _Amount1;
		private string _Amount2;
		private string _Amount3;
		private string _Icon;
		private int _Subtype;
		private int _Unlock;
		private int _AchiveFeature;
		private string _Name;

		public int Id
		{
			get { return _Id; }
			set { this._Id = value; }
		}

		public int Type
		{
			get { return _Type; }
			set { this._Type = value; }
		}

		public string Text
		{
			get { return _Text; }
			set { this._Text = value; }
		}

		public string Condition
		{
			get { return _Condition; }
			set { this._Condition = value; }
		}

		public string Award1
		{
			get { return _Award1; }
			set { this._Award1 = value; }
		}

		public string Award2
		{
			get { return _Award2; }
			set { this._Award2 = value; }
		}

		public string Award3
		{
			get { return _Award3; }
			set { this._Award3 = value; }
		}

		public string Amount1
		{
			get { return _Amount1; }
			set { this._Amount1 = value; }
		}

		public string Amount2
		{
			get { return _Amount2; }
			set { this._Amount2 = value; }
		}

		public string Amount3
		{
			get { return _Amount3; }
			set { this._Amount3 = value; }
		}

		public string Icon
		{
			get { return _Icon; }
			set { this._Icon = value; }
		}

		public int Subtype
		{
			get { return _Subtype; }
			set { this._Subtype = value; }
		}

		public int Unlock
		{
			get { return _Unlock; }
			set { this._Unlock = value; }
		}

		public int AchiveFeature
		{
			get { return _AchiveFeature; }
			set { this._AchiveFeature = value; }
		}

		public string Name
		{
			get { return _Name; }
			set { this._Name = value; }
		}

		/// <summary>
		/// Serializes only this record into a fresh writer and returns the length of the resulting
		/// array.
		/// </summary>
		public int ToDataSteam(out byte[] result)
		{
			ByteStreamWriter bsw = new ByteStreamWriter();
			ToDataSteamWriter(ref bsw);
			result = bsw.GetBuffer();
			bsw.Dispose();
			return result.Length;
		}

		public void ToStruct(byte[] data)
		{
			ByteStreamReader bsr = new ByteStreamReader(data);
			ToStructReader(ref bsr);
			bsr.Dispose();
		}
			
		/// <summary>
		/// Order: int, int, nine strings, three ints, Name. This is identical to
		/// FacebookInviteTaskTemplate.ToDataSteamWriter.
		/// </summary>
		public void ToDataSteamWriter(ref ByteStreamWriter bsw)
		{
			bsw.WriteInt(Id);
			bsw.WriteInt(Type);
			bsw.WriteUTF8WithLength(Text);
			bsw.WriteUTF8WithLength(Condition);
			bsw.WriteUTF8WithLength(Award1);
			bsw.WriteUTF8WithLength(Award2);
			bsw.WriteUTF8WithLength(Award3);
			bsw.WriteUTF8WithLength(Amount1);
			bsw.WriteUTF8WithLength(Amount2);
			bsw.WriteUTF8WithLength(Amount3);
			bsw.WriteUTF8WithLength(Icon);
			bsw.WriteInt(Subtype);
			bsw.WriteInt(Unlock);
			bsw.WriteInt(AchiveFeature);
			bsw.WriteUTF8WithLength(Name);
		}

		/// <summary>
		/// Reads in the writer's order. Reading a record produced by a different class with another
		/// layout would misalign from the first differing field.
		/// </summary>
		public void ToStructReader(ref ByteStreamReader bsr)
		{
			Id =  bsr.ReadInt();
			Type =  bsr.ReadInt();
			Text =  bsr.ReadUTF8WithLength();
			Condition =  bsr.ReadUTF8WithLength();
			Award1 =  bsr.ReadUTF8WithLength();
			Award2 =  bsr.ReadUTF8WithLength();
			Award3 =  bsr.ReadUTF8WithLength();
			Amount1 =  bsr.ReadUTF8WithLength();
			Amount2 =  bsr.ReadUTF8WithLength();
			Amount3 =  bsr.ReadUTF8WithLength();
			Icon =  bsr.ReadUTF8WithLength();
			Subtype =  bsr.ReadInt();
			Unlock =  bsr.ReadInt();
			AchiveFeature =  bsr.ReadInt();
			Name =  bsr.ReadUTF8WithLength();
		}

		/// <summary>
		/// Exact, case-sensitive name matching, as in the other records. The last duplicate wins
		/// and absent nodes keep their values.
		/// </summary>
		public void InitAttributes(System.Xml.XmlNodeList nodeList)
		{
			for (int nodeIndex = 0; nodeIndex < nodeList.Count; nodeIndex++)
			{
				if (nodeList[nodeIndex].Name == "Id")
				{
					Id = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Type")
				{
					// Type is an int here, unlike DataConfigTemplate.Type, so int.Parse accepts
					// values up to int range.
					Type = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Text")
				{
					Text = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Condition")
				{
					Condition = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Award1")
				{
					Award1 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Award2")
				{
					Award2 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Award3")
				{
					Award3 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Amount1")
				{
					Amount1 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Amount2")
				{
					Amount2 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Amount3")
				{
					Amount3 = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Icon")
				{
					Icon = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Subtype")
				{
					Subtype = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Unlock")
				{
					Unlock = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "AchiveFeature")
				{
					AchiveFeature = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Name")
				{
					Name = nodeList[nodeIndex].InnerXml;
					continue;
				}
			}
		}
	}
}



namespace UNetPkg
{
	/// <summary>
	/// Gift record of eight values: five ints (Id, hero, pet, item, coin) and three strings (Name,
	/// Desc, Icon).
	/// </summary>
	public class GiftTemplate
	{
		private int _Id;
		private string _Name;
		private string _Desc;
		private int _hero;
		private string _Icon;
		private int _pet;
		private int _item;
		private int _coin;

		public int Id
		{
			get { return _Id; }
			set { this._Id = value; }
		}

		public string Name
		{
			get { return _Name; }
			set { this._Name = value; }
		}

		public string Desc
		{
			get { return _Desc; }
			set { this._Desc = value; }
		}

		public int hero
		{
			get { return _hero; }
			set { this._hero = value; }
		}

		public string Icon
		{
			get { return _Icon; }
			set { this._Icon = value; }
		}

		public int pet
		{
			get { return _pet; }
			set { this._pet = value; }
		}

		public int item
		{
			get { return _item; }
			set { this._item = value; }
		}

		public int coin
		{
			get { return _coin; }
			set { this._coin = value; }
		}

		/// <summary>
		/// Serializes only this record and returns result.Length, taken from the array GetBuffer
		/// returns.
		/// </summary>
		public int ToDataSteam(out byte[] result)
		{
			ByteStreamWriter bsw = new ByteStreamWriter();
			ToDataSteamWriter(ref bsw);
			result = bsw.GetBuffer();
			bsw.Dispose();
			return result.Length;
		}

		/// <summary>
		/// Overwrites all eight properties from data. The data must start with a record in the
		/// writer's layout below.
		/// </summary>
		public void ToStruct(byte[] data)
		{
			ByteStreamReader bsr = new ByteStreamReader(data);
			ToStructReader(ref bsr);
			bsr.Dispose();
		}
			
		/// <summary>
		/// Order: int, two strings, int, string, three ints. Icon lies between hero and pet, so
		/// moving it in only one of the two methods would shift pet, item and coin.
		/// </summary>
		public void ToDataSteamWriter(ref ByteStreamWriter bsw)
		{
			bsw.WriteInt(Id);
			bsw.WriteUTF8WithLength(Name);
			bsw.WriteUTF8WithLength(Desc);
			bsw.WriteInt(hero);
			bsw.WriteUTF8WithLength(Icon);
			bsw.WriteInt(pet);
			bsw.WriteInt(item);
			bsw.WriteInt(coin);
		}

		/// <summary>
		/// Reads in exactly the writer's sequence, one read per property.
		/// </summary>
		public void ToStructReader(ref ByteStreamReader bsr)
		{
			Id =  bsr.ReadInt();
			Name =  bsr.ReadUTF8WithLength();
			Desc =  bsr.ReadUTF8WithLength();
			hero =  bsr.ReadInt();
			Icon =  bsr.ReadUTF8WithLength();
			pet =  bsr.ReadInt();
			item =  bsr.ReadInt();
			coin =  bsr.ReadInt();
		}

		/// <summary>
		/// Copies values by exact node name. Unknown names are skipped and int nodes must parse as
		/// int, or the loop stops with an exception.
		/// </summary>
		public void InitAttributes(System.Xml.XmlNodeList nodeList)
		{
			for (int nodeIndex = 0; nodeIndex < nodeList.Count; nodeIndex++)
			{
				if (nodeList[nodeIndex].Name == "Id")
				{
					Id = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Name")
				{
					Name = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Desc")
				{
					Desc = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "hero")
				{
					hero = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Icon")
				{
					Icon = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "pet")
				{
					pet = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "item")
				{
					item = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "coin")
				{
					// coin is the last name checked. A node with none of the eight names falls
					// through every test and is ignored.
					coin = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
			}
		}
	}
}



namespace UNetPkg
{
	/// <summary>
	/// Hero record of twelve values: four ints (Type, Star, hp, maxlevel) and eight strings. It has
	/// no Id property, unlike GiftTemplate and the task records.
	/// </summary>
	public class HeroTemplate
	{
		private int _Type;
		private string _Name;
		private string _Desc;
		private string _NameIcon;
		private string _Icon;
		private string _Passive;
		private int _Star;
		private string _AudioPerfectAttack;
		private int _hp;
		private int _maxlevel;
		private string _Resources;
		private string _EventAfx;

		public int Type
		{
			get { return _Type; }
			set { this._Type = value; }
		}

		public string Name
		{
			get { return _Name; }
			set { this._Name = value; }
		}

		public string Desc
		{
			get { return _Desc; }
			set { this._Desc = value; }
		}

		public string NameIcon
		{
			get { return _NameIcon; }
			set { this._NameIcon = value; }
		}

		public string Icon
		{
			get { return _Icon; }
			set { this._Icon = value; }
		}

		public string Passive
		{
			get { return _Passive; }
			set { this._Passive = value; }
		}

		public int Star
		{
			get { return _Star; }
			set { this._Star = value; }
		}

		public string AudioPerfectAttack
		{
			get { return _AudioPerfectAttack; }
			set { this._AudioPerfectAttack = value; }
		}

		public int hp
		{
			get { return _hp; }
			set { this._hp = value; }
		}

		public int maxlevel
		{
			get { return _maxlevel; }
			set { this._maxlevel = value; }
		}

		public string Resources
		{
			get { return _Resources; }
			set { this._Resources = value; }
		}

		public string EventAfx
		{
			get { return _EventAfx; }
			set { this._EventAfx = value; }
		}

		/// <summary>
		/// Serializes only this record into a fresh writer and returns the length of the buffer
		/// obtained from it.
		/// </summary>
		public int ToDataSteam(out byte[] result)
		{
			ByteStreamWriter bsw = new ByteStreamWriter();
			ToDataSteamWriter(ref bsw);
			result = bsw.GetBuffer();
			bsw.Dispose();
			return result.Length;
		}

		/// <summary>
		/// Overwrites all twelve properties from data, read in the layout ToDataSteamWriter
		/// defines.
		/// </summary>
		public void ToStruct(byte[] data)
		{
			ByteStreamReader bsr = new ByteStreamReader(data);
			ToStructReader(ref bsr);
			bsr.Dispose();
		}
			
		/// <summary>
		/// Order: int, five strings, int, string, two ints, two strings. Star, hp and maxlevel are
		/// split by AudioPerfectAttack, so their positions depend on that string staying where it
		/// is.
		/// </summary>
		public void ToDataSteamWriter(ref ByteStreamWriter bsw)
		{
			bsw.WriteInt(Type);
			bsw.WriteUTF8WithLength(Name);
			bsw.WriteUTF8WithLength(Desc);
			bsw.WriteUTF8WithLength(NameIcon);
			bsw.WriteUTF8WithLength(Icon);
			bsw.WriteUTF8WithLength(Passive);
			bsw.WriteInt(Star);
			bsw.WriteUTF8WithLength(AudioPerfectAttack);
			bsw.WriteInt(hp);
			bsw.WriteInt(maxlevel);
			bsw.WriteUTF8WithLength(Resources);
			bsw.WriteUTF8WithLength(EventAfx);
		}

		/// <summary>
		/// Mirrors the writer read for read. Inserting a field means editing both methods at the
		/// same position.
		/// </summary>
		public void ToStructReader(ref ByteStreamReader bsr)
		{
			Type =  bsr.ReadInt();
			Name =  bsr.ReadUTF8WithLength();
			Desc =  bsr.ReadUTF8WithLength();
			NameIcon =  bsr.ReadUTF8WithLength();
			Icon =  bsr.ReadUTF8WithLength();
			Passive =  bsr.ReadUTF8WithLength();
			Star =  bsr.ReadInt();
			AudioPerfectAttack =  bsr.ReadUTF8WithLength();
			hp =  bsr.ReadInt();
			maxlevel =  bsr.ReadInt();
			Resources =  bsr.ReadUTF8WithLength();
			EventAfx =  bsr.ReadUTF8WithLength();
		}

		/// <summary>
		/// Matches node names exactly against the twelve property names. An empty list or an
		/// unmatched name leaves properties as they were.
		/// </summary>
		public void InitAttributes(System.Xml.XmlNodeList nodeList)
		{
			for (int nodeIndex = 0; nodeIndex < nodeList.Count; nodeIndex++)
			{
				if (nodeList[nodeIndex].Name == "Type")
				{
					Type = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Name")
				{
					Name = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Desc")
				{
					Desc = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "NameIcon")
				{
					NameIcon = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Icon")
				{
					Icon = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Passive")
				{
					Passive = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "Star")
				{
					Star = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "AudioPerfectAttack")
				{
					AudioPerfectAttack = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "hp")
				{
					// Values such as "100" parse to 100. A non-integer value like "100.0" throws
					// FormatException and leaves maxlevel, Resources and EventAfx unassigned by
					// this call.
					hp = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "maxlevel")
				{
					maxlevel = int.Parse(nodeList[nodeIndex].InnerXml);
					continue;
				}
				if (nodeList[nodeIndex].Name == "Resources")
				{
					Resources = nodeList[nodeIndex].InnerXml;
					continue;
				}
				if (nodeList[nodeIndex].Name == "EventAfx")
				{
					EventAfx = nodeList[nodeIndex].InnerXml;
					continue;
				}
			}
		}
	}
}
