/*
 * Holds one item definition row and moves it between XML child nodes, a binary stream and the
 * typed properties in between. InitAttributes fills the properties from nodes matched by element
 * name. ToDataSteamWriter and ToStructReader write and read the same ten fields in one fixed
 * order, and ToDataSteam and ToStruct wrap them with a newly created writer or reader. All methods
 * go through the public properties, so the private fields are the only shared state.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class ItemTemplate
    {

		/// <summary>
		/// 物品ID
		/// </summary>		
		private int _Id;
		/// <summary>
		/// 物品名字
		/// </summary>		
		private string _Name;
		/// <summary>
		/// 物品描述
		/// </summary>		
		private string _Description;
		/// <summary>
		/// 1宠物能吃的，2药水，3抽奖项目，4激活码
		/// </summary>		
		private int _Type;
		/// <summary>
		/// 作用对象
		/// </summary>		
		private int _effect;
		/// <summary>
		/// 增加生命精力，饥饿值的比率
		/// </summary>		
		private int _multiple;
		/// <summary>
		/// 图标
		/// </summary>		
		private string _Icon;
		/// <summary>
		/// 神龙珠
		/// </summary>		
		private int _Price;
		/// <summary>
		/// 购买花费货币类型，1钻石2物品
		/// </summary>		
		private int _PriceType;
		/// <summary>
		/// 万能宝箱能否购买
		/// </summary>		
		private int _SellInShop;
		/// <summary>
		/// 物品ID
		/// </summary>
		public int Id
		{
			get
			{
				return _Id;
			}
			set
			{
				_Id=value;
			}
		}
		/// <summary>
		/// 物品名字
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
		/// 物品描述
		/// </summary>
		public string Description
		{
			get
			{
				return _Description;
			}
			set
			{
				_Description=value;
			}
		}
		/// <summary>
		/// 1宠物能吃的，2药水，3抽奖项目，4激活码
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
		/// 作用对象
		/// </summary>
		public int effect
		{
			get
			{
				return _effect;
			}
			set
			{
				_effect=value;
			}
		}
		/// <summary>
		/// 增加生命精力，饥饿值的比率
		/// </summary>
		public int multiple
		{
			get
			{
				return _multiple;
			}
			set
			{
				_multiple=value;
			}
		}
		/// <summary>
		/// 图标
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
		/// 神龙珠
		/// </summary>
		public int Price
		{
			get
			{
				return _Price;
			}
			set
			{
				_Price=value;
			}
		}
		/// <summary>
		/// 购买花费货币类型，1钻石2物品
		/// </summary>
		public int PriceType
		{
			get
			{
				return _PriceType;
			}
			set
			{
				_PriceType=value;
			}
		}
		/// <summary>
		/// 万能宝箱能否购买
		/// </summary>
		public int SellInShop
		{
			get
			{
				return _SellInShop;
			}
			set
			{
				_SellInShop=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // A fresh writer is created on each call, and nothing is written to it before this
            // record's fields.
            ByteStreamWriter bsw = new ByteStreamWriter();
            ToDataSteamWriter(ref bsw);

            // The buffer is taken before Dispose, and the returned count is the length of that
            // array.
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
        /// Takes the caller's writer by ref, so several records can be appended to one stream back
        /// to back. Any change in the order or kind of these writes must be mirrored in
        /// ToStructReader, which reads by position.
        /// </summary>
        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Id);
            bsw.WriteUTF8WithLength(Name);
            bsw.WriteUTF8WithLength(Description);
            bsw.WriteInt(Type);
            bsw.WriteInt(effect);
            bsw.WriteInt(multiple);
            bsw.WriteUTF8WithLength(Icon);
            bsw.WriteInt(Price);
            bsw.WriteInt(PriceType);
            bsw.WriteInt(SellInShop);
        }

        /// <summary>
        /// Reads fields in exactly the order ToDataSteamWriter wrote them. Each read advances the
        /// caller's reader, so the next record in a shared stream starts right after SellInShop.
        /// </summary>
        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Id = bsr.ReadInt();
            Name = bsr.ReadUTF8WithLength();
            Description = bsr.ReadUTF8WithLength();
            Type = bsr.ReadInt();
            effect = bsr.ReadInt();
            multiple = bsr.ReadInt();
            Icon = bsr.ReadUTF8WithLength();
            Price = bsr.ReadInt();
            PriceType = bsr.ReadInt();
            SellInShop = bsr.ReadInt();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Each child node is tested against every known name, and the match is exact and
			// case-sensitive. Unknown names are ignored, a name that appears twice keeps its last
			// value, and a field with no node keeps what it held before, which on a new object is
			// 0 or null.
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "Id")
				{
					// int.Parse throws on empty or non-numeric text and on values outside the int
					// range. For example, nodes Id=7 then Price=abc set Id to 7 and then throw,
					// leaving later nodes unread.
					Id = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Name")
				{
					// InnerXml returns markup, so escaped characters such as &amp; stay escaped in
					// the stored string.
					Name = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Description")
				{
					Description = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Type")
				{
					Type = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "effect")
				{
					effect = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "multiple")
				{
					multiple = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Icon")
				{
					Icon = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Price")
				{
					Price = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "PriceType")
				{
					PriceType = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "SellInShop")
				{
					SellInShop = int.Parse(nodeList[i].InnerXml);
				}
            }
        }
    }
}
