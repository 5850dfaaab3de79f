/*
 * Holds one shop entry row and converts it between XML child nodes, a binary stream and typed
 * properties. It carries ints, strings and one float, CurrencyPrice, which is parsed with
 * float.Parse and streamed with WriteFloat and ReadFloat. InitAttributes fills fields by element
 * name. ToDataSteamWriter and ToStructReader share one order across thirteen fields, and
 * ToDataSteam and ToStruct wrap those two with a new writer or reader for one record.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class ShopTemplate
    {

		/// <summary>
		/// ID
		/// </summary>		
		private int _Id;
		/// <summary>
		/// 名字
		/// </summary>		
		private string _Name;
		/// <summary>
		/// 类型
		/// </summary>		
		private int _Type;
		/// <summary>
		/// 对应ID
		/// </summary>		
		private int _Itemsid;
		/// <summary>
		/// 图标
		/// </summary>		
		private string _Icon;
		/// <summary>
		/// 对应金币
		/// </summary>		
		private int _Coin;
		/// <summary>
		/// 对应宝石
		/// </summary>		
		private int _Price;
		/// <summary>
		/// 折扣价
		/// </summary>		
		private float _CurrencyPrice;
		/// <summary>
		/// 钻石对应真实货币包
		/// </summary>		
		private string _ProductIdentifier;
		/// <summary>
		/// 消耗券道具id
		/// </summary>		
		private string _PropId;
		/// <summary>
		/// 是否消耗券
		/// </summary>		
		private int _Consume;
		/// <summary>
		/// 新
		/// </summary>		
		private int _New;
		/// <summary>
		/// 热
		/// </summary>		
		private int _Sale;
		/// <summary>
		/// ID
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
		/// 名字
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
		/// 类型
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
		/// 对应ID
		/// </summary>
		public int Itemsid
		{
			get
			{
				return _Itemsid;
			}
			set
			{
				_Itemsid=value;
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
		/// 对应金币
		/// </summary>
		public int Coin
		{
			get
			{
				return _Coin;
			}
			set
			{
				_Coin=value;
			}
		}
		/// <summary>
		/// 对应宝石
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
		/// 折扣价
		/// </summary>
		public float CurrencyPrice
		{
			get
			{
				return _CurrencyPrice;
			}
			set
			{
				_CurrencyPrice=value;
			}
		}
		/// <summary>
		/// 钻石对应真实货币包
		/// </summary>
		public string ProductIdentifier
		{
			get
			{
				return _ProductIdentifier;
			}
			set
			{
				_ProductIdentifier=value;
			}
		}
		/// <summary>
		/// 消耗券道具id
		/// </summary>
		public string PropId
		{
			// PropId is a string while Itemsid is an int. Nothing here converts PropId, so any
			// numeric meaning is left to the caller.
			get
			{
				return _PropId;
			}
			set
			{
				_PropId=value;
			}
		}
		/// <summary>
		/// 是否消耗券
		/// </summary>
		public int Consume
		{
			get
			{
				return _Consume;
			}
			set
			{
				_Consume=value;
			}
		}
		/// <summary>
		/// 新
		/// </summary>
		public int New
		{
			get
			{
				return _New;
			}
			set
			{
				_New=value;
			}
		}
		/// <summary>
		/// 热
		/// </summary>
		public int Sale
		{
			get
			{
				return _Sale;
			}
			set
			{
				_Sale=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // A fresh writer holds this record only. The buffer is taken before Dispose, and its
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
        /// The float sits eighth, after Price. Reading must keep the same position and kind for
        /// every field, since the reader uses no field names.
        /// </summary>
        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Id);
            bsw.WriteUTF8WithLength(Name);
            bsw.WriteInt(Type);
            bsw.WriteInt(Itemsid);
            bsw.WriteUTF8WithLength(Icon);
            bsw.WriteInt(Coin);
            bsw.WriteInt(Price);
            bsw.WriteFloat(CurrencyPrice);
            bsw.WriteUTF8WithLength(ProductIdentifier);
            bsw.WriteUTF8WithLength(PropId);
            bsw.WriteInt(Consume);
            bsw.WriteInt(New);
            bsw.WriteInt(Sale);
        }

        /// <summary>
        /// Each read advances the caller's reader, so consecutive shop rows can be read from one
        /// stream with the same reader. CurrencyPrice must be read with ReadFloat at its position.
        /// </summary>
        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Id = bsr.ReadInt();
            Name = bsr.ReadUTF8WithLength();
            Type = bsr.ReadInt();
            Itemsid = bsr.ReadInt();
            Icon = bsr.ReadUTF8WithLength();
            Coin = bsr.ReadInt();
            Price = bsr.ReadInt();
            CurrencyPrice = bsr.ReadFloat();
            ProductIdentifier = bsr.ReadUTF8WithLength();
            PropId = bsr.ReadUTF8WithLength();
            Consume = bsr.ReadInt();
            New = bsr.ReadInt();
            Sale = bsr.ReadInt();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Unknown names are ignored, a repeated name keeps its last value, and missing names
			// leave fields unchanged. Matching is exact and case-sensitive.
			for (int i = 0; i < nodeList.Count; i++)
            {
				// The element name matched for Id is ID, so a node spelled Id is skipped and Id
				// keeps its previous value.
				if (nodeList[i].Name == "ID")
				{
					Id = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Name")
				{
					Name = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Type")
				{
					Type = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Itemsid")
				{
					Itemsid = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Icon")
				{
					Icon = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Coin")
				{
					Coin = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Price")
				{
					Price = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "CurrencyPrice")
				{
					// float.Parse uses the current culture. Whether text such as 4.99 comes out as
					// 4.99 depends on that culture's decimal separator.
					CurrencyPrice = float.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "ProductIdentifier")
				{
					ProductIdentifier = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "PropId")
				{
					PropId = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Consume")
				{
					// Consume, New and Sale are parsed as ints. A New node with text 1 sets New to
					// 1, while empty text throws and stops processing of later nodes.
					Consume = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "New")
				{
					New = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Sale")
				{
					Sale = int.Parse(nodeList[i].InnerXml);
				}
            }
        }
    }
}
