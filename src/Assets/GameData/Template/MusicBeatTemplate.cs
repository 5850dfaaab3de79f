/*
 * Holds one music beat row, with an Id, a music name, sect and level numbers, and a resource name.
 * It converts that row between XML child nodes, a binary stream and typed properties.
 * ToDataSteamWriter and ToStructReader share one field order, ToDataSteam and ToStruct wrap them
 * with a new writer or reader, and InitAttributes fills fields by element name.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class MusicBeatTemplate
    {

		/// <summary>
		/// Id
		/// </summary>		
		private int _Id;
		/// <summary>
		/// 音乐
		/// </summary>		
		private string _music;
		/// <summary>
		/// 拍点段落
		/// </summary>		
		private int _sect;
		/// <summary>
		/// 拍点等级
		/// </summary>		
		private int _level;
		/// <summary>
		/// 资源
		/// </summary>		
		private string _resource;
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
		/// 音乐
		/// </summary>
		public string music
		{
			get
			{
				return _music;
			}
			set
			{
				_music=value;
			}
		}
		/// <summary>
		/// 拍点段落
		/// </summary>
		public int sect
		{
			get
			{
				return _sect;
			}
			set
			{
				_sect=value;
			}
		}
		/// <summary>
		/// 拍点等级
		/// </summary>
		public int level
		{
			get
			{
				return _level;
			}
			set
			{
				_level=value;
			}
		}
		/// <summary>
		/// 资源
		/// </summary>
		public string resource
		{
			get
			{
				return _resource;
			}
			set
			{
				_resource=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // Only this record is written. The length returned is that of the buffer taken before
            // Dispose.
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
        /// The order Id, music, sect, level, resource must match ToStructReader exactly. The writer
        /// is by ref, so more rows can follow in the same stream.
        /// </summary>
        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Id);
            bsw.WriteUTF8WithLength(music);
            bsw.WriteInt(sect);
            bsw.WriteInt(level);
            bsw.WriteUTF8WithLength(resource);
        }

        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Id = bsr.ReadInt();
            music = bsr.ReadUTF8WithLength();
            sect = bsr.ReadInt();
            level = bsr.ReadInt();
            resource = bsr.ReadUTF8WithLength();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Unknown names are skipped, repeated ones keep the last value, and absent ones leave
			// the field as it was. An int node such as sect with text 2 sets 2, while empty text
			// makes int.Parse throw and ends the loop.
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "Id")
				{
					Id = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "music")
				{
					music = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "sect")
				{
					sect = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "level")
				{
					level = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "resource")
				{
					resource = nodeList[i].InnerXml;
				}
            }
        }
    }
}
