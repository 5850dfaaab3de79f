/*
 * Holds one skill row, an Id, a Name, a Type code and a Buffid, and converts it between XML child
 * nodes, a binary stream and typed properties. ToDataSteamWriter and ToStructReader share the
 * order Id, Name, Type, Buffid. ToDataSteam and ToStruct wrap them with a new writer or reader,
 * and InitAttributes fills fields by element name.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class SkillTemplate
    {

		/// <summary>
		/// Id
		/// </summary>		
		private int _Id;
		/// <summary>
		/// 名字
		/// </summary>		
		private string _Name;
		/// <summary>
		/// 技能触发类型:1自动释放2点击释放3连续点击4长时间按住5单纯的buff作用类型
		/// </summary>		
		private int _Type;
		/// <summary>
		/// 宠物皮肤增加buffmodel
		/// </summary>		
		private int _Buffid;
		/// <summary>
		/// Id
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
		/// 技能触发类型:1自动释放2点击释放3连续点击4长时间按住5单纯的buff作用类型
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
		/// 宠物皮肤增加buffmodel
		/// </summary>
		public int Buffid
		{
			get
			{
				return _Buffid;
			}
			set
			{
				_Buffid=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // A new writer holds only this record. The buffer is taken before Dispose and its
            // length returned.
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

        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Id);
            bsw.WriteUTF8WithLength(Name);
            bsw.WriteInt(Type);
            bsw.WriteInt(Buffid);
        }

        /// <summary>
        /// Reads back positionally in the writer's order, advancing the caller's reader, so several
        /// skills can share one stream.
        /// </summary>
        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Id = bsr.ReadInt();
            Name = bsr.ReadUTF8WithLength();
            Type = bsr.ReadInt();
            Buffid = bsr.ReadInt();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Unknown names are skipped, a repeated name keeps the last value, and absent names
			// leave fields as before. For example, a Type node with text 2 sets Type to 2, and an
			// empty Buffid node makes int.Parse throw.
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "Id")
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
				if (nodeList[i].Name == "Buffid")
				{
					Buffid = int.Parse(nodeList[i].InnerXml);
				}
            }
        }
    }
}
