/*
 * Holds one pet definition row and converts it between XML child nodes, a binary stream and typed
 * properties. Of the eleven fields only Type and maxlevel are ints, and the rest are strings
 * carried without parsing. InitAttributes fills fields by element name. ToDataSteamWriter and
 * ToStructReader write and read them in one shared order, and ToDataSteam and ToStruct wrap those
 * two with a new writer or reader for one record.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class PetTemplate
    {

		/// <summary>
		/// 该值与宠物要创建该宠物使用的预制体index值相同
		/// </summary>		
		private int _Type;
		/// <summary>
		/// 宠物名字
		/// </summary>		
		private string _Name;
		/// <summary>
		/// 宠物描述
		/// </summary>		
		private string _Des;
		/// <summary>
		/// 宠物名称类型;1獙寕(Qūpán)2剑魔(Jiànmó)3叿菇(Qǐgū)
		/// </summary>		
		private string _NameIcon;
		/// <summary>
		/// 宠物贴图
		/// </summary>		
		private string _Icon;
		/// <summary>
		/// 被动技能
		/// </summary>		
		private string _Passive;
		/// <summary>
		/// 资源名
		/// </summary>		
		private string _Resources;
		/// <summary>
		/// 宠物满级
		/// </summary>		
		private int _maxlevel;
		/// <summary>
		/// 喜悦
		/// </summary>		
		private string _voice01;
		/// <summary>
		/// 肚子饿
		/// </summary>		
		private string _voice02;
		/// <summary>
		/// 被拍
		/// </summary>		
		private string _voice03;
		/// <summary>
		/// 该值与宠物要创建该宠物使用的预制体index值相同
		/// </summary>
		public int Type
		{
			get
			{
				return _Type;
			}
			set
			{
				_Type=value;
			}
		}
		/// <summary>
		/// 宠物名字
		/// </summary>
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name=value;
			}
		}
		/// <summary>
		/// 宠物描述
		/// </summary>
		public string Des
		{
			get
			{
				return _Des;
			}
			set
			{
				_Des=value;
			}
		}
		/// <summary>
		/// 宠物名称类型;1獙寕(Qūpán)2剑魔(Jiànmó)3叿菇(Qǐgū)
		/// </summary>
		public string NameIcon
		{
			// NameIcon is a string, so a value such as 2 is kept as text and is not range-checked
			// against the numbered list in its summary.
			get
			{
				return _NameIcon;
			}
			set
			{
				_NameIcon=value;
			}
		}
		/// <summary>
		/// 宠物贴图
		/// </summary>
		public string Icon
		{
			get
			{
				return _Icon;
			}
			set
			{
				_Icon=value;
			}
		}
		/// <summary>
		/// 被动技能
		/// </summary>
		public string Passive
		{
			get
			{
				return _Passive;
			}
			set
			{
				_Passive=value;
			}
		}
		/// <summary>
		/// 资源名
		/// </summary>
		public string Resources
		{
			get
			{
				return _Resources;
			}
			set
			{
				_Resources=value;
			}
		}
		/// <summary>
		/// 宠物满级
		/// </summary>
		public int maxlevel
		{
			get
			{
				return _maxlevel;
			}
			set
			{
				_maxlevel=value;
			}
		}
		/// <summary>
		/// 喜悦
		/// </summary>
		public string voice01
		{
			get
			{
				return _voice01;
			}
			set
			{
				_voice01=value;
			}
		}
		/// <summary>
		/// 肚子饿
		/// </summary>
		public string voice02
		{
			get
			{
				return _voice02;
			}
			set
			{
				_voice02=value;
			}
		}
		/// <summary>
		/// 被拍
		/// </summary>
		public string voice03
		{
			get
			{
				return _voice03;
			}
			set
			{
				_voice03=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // A new writer receives just this record. Its buffer is taken before Dispose, and the
            // array length is returned.
            ByteStreamWriter bsw = new ByteStreamWriter();
            ToDataSteamWriter(ref bsw);

            result = bsw.GetBuffer();
            bsw.Dispose();

            return result.Length;
        }

        /// <summary>
        /// 数据流转换为结构体
        /// </summary>
        /// <param name="data">完整数据流</param>
        public void ToStruct(byte[] data)
        {
            ByteStreamReader bsr = new ByteStreamReader(data);
            ToStructReader(ref bsr);
            bsr.Dispose();
        }

        /// <summary>
        /// The two ints sit at positions one and eight, with strings around them. ToStructReader
        /// must follow the same order and kinds because reading is positional.
        /// </summary>
        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Type);
            bsw.WriteUTF8WithLength(Name);
            bsw.WriteUTF8WithLength(Des);
            bsw.WriteUTF8WithLength(NameIcon);
            bsw.WriteUTF8WithLength(Icon);
            bsw.WriteUTF8WithLength(Passive);
            bsw.WriteUTF8WithLength(Resources);
            bsw.WriteInt(maxlevel);
            bsw.WriteUTF8WithLength(voice01);
            bsw.WriteUTF8WithLength(voice02);
            bsw.WriteUTF8WithLength(voice03);
        }

        /// <summary>
        /// Each read advances the caller's reader. voice03 is the last field, so the next record in
        /// a shared stream starts right after it.
        /// </summary>
        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Type = bsr.ReadInt();
            Name = bsr.ReadUTF8WithLength();
            Des = bsr.ReadUTF8WithLength();
            NameIcon = bsr.ReadUTF8WithLength();
            Icon = bsr.ReadUTF8WithLength();
            Passive = bsr.ReadUTF8WithLength();
            Resources = bsr.ReadUTF8WithLength();
            maxlevel = bsr.ReadInt();
            voice01 = bsr.ReadUTF8WithLength();
            voice02 = bsr.ReadUTF8WithLength();
            voice03 = bsr.ReadUTF8WithLength();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Each node is tested against all eleven names with exact, case-sensitive matching.
			// Unknown names are ignored, a repeated name keeps its last value, and missing names
			// leave fields as they were.
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "Type")
				{
					// int.Parse throws on empty, non-numeric or out-of-range text, ending the
					// loop. Type and maxlevel are the only two nodes that can fail this way.
					Type = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Name")
				{
					Name = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Des")
				{
					Des = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "NameIcon")
				{
					// NameIcon keeps the inner markup as is, so a node with text 3 yields the
					// string 3, not a number.
					NameIcon = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Icon")
				{
					Icon = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Passive")
				{
					Passive = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Resources")
				{
					Resources = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "maxlevel")
				{
					maxlevel = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "voice01")
				{
					// The voice fields take inner markup directly, so escaped characters such as
					// &amp; remain escaped in the stored string.
					voice01 = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "voice02")
				{
					voice02 = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "voice03")
				{
					voice03 = nodeList[i].InnerXml;
				}
            }
        }
    }
}
