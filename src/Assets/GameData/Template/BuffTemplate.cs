using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class BuffTemplate
    {

		/// <summary>
		/// Id
		/// </summary>		
		private int _Id;
		/// <summary>
		/// buff type (Buffer_Type)
		/// </summary>		
		private int _Type;
		/// <summary>
		/// duration in seconds
		/// </summary>		
		private float _Time;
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
		/// buff type (Buffer_Type)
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
		/// duration in seconds
		/// </summary>
		public float Time
		{
			get
			{
				return _Time;
			}
			set
			{
				_Time=value;
			}
		}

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

        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Id);
            bsw.WriteInt(Type);
            bsw.WriteFloat(Time);
        }

        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Id = bsr.ReadInt();
            Type = bsr.ReadInt();
            Time = bsr.ReadFloat();
        }        
		/// <summary>
        /// Initialises the object from an XmlNodeList
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "Id")
				{
					Id = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Type")
				{
					Type = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Time")
				{
					Time = float.Parse(nodeList[i].InnerXml);
				}
            }
        }
    }
}
