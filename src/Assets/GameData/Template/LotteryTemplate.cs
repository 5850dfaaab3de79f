/*
 * Holds one lottery reward row and converts it between XML child nodes, a binary stream and typed
 * properties. InitAttributes matches nodes by name. ToDataSteamWriter and ToStructReader write and
 * read four ints and one string in one shared order. ToDataSteam and ToStruct wrap those two with
 * a new writer or reader for a single record.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class LotteryTemplate
    {

		/// <summary>
		/// 抽奖ID
		/// </summary>		
		private int _ID;
		/// <summary>
		/// 奖励级别
		/// </summary>		
		private int _RewardLevel;
		/// <summary>
		/// 奖励类型：1.金币，2实物
		/// </summary>		
		private int _RewardType;
		/// <summary>
		/// 奖励数据
		/// </summary>		
		private string _RewardData;
		/// <summary>
		/// 概率
		/// </summary>		
		private int _Probability;
		/// <summary>
		/// 抽奖ID
		/// </summary>
		public int ID
		{
			get
			{
				return _ID;
			}
			set
			{
				_ID=value;
			}
		}
		/// <summary>
		/// 奖励级别
		/// </summary>
		public int RewardLevel
		{
			get
			{
				return _RewardLevel;
			}
			set
			{
				_RewardLevel=value;
			}
		}
		/// <summary>
		/// 奖励类型：1.金币，2实物
		/// </summary>
		public int RewardType
		{
			get
			{
				return _RewardType;
			}
			set
			{
				_RewardType=value;
			}
		}
		/// <summary>
		/// 奖励数据
		/// </summary>
		public string RewardData
		{
			get
			{
				return _RewardData;
			}
			set
			{
				_RewardData=value;
			}
		}
		/// <summary>
		/// 概率
		/// </summary>
		public int Probability
		{
			get
			{
				return _Probability;
			}
			set
			{
				_Probability=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // A new writer holds only this record, and its buffer is taken before Dispose. The
            // length of that array becomes the return value.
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
        /// ToStructReader must read back in this same order and with the same kinds. The writer is
        /// passed by ref, so several rows can be appended to one stream.
        /// </summary>
        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(ID);
            bsw.WriteInt(RewardLevel);
            bsw.WriteInt(RewardType);
            bsw.WriteUTF8WithLength(RewardData);
            bsw.WriteInt(Probability);
        }

        public void ToStructReader(ref ByteStreamReader bsr)
        {
            ID = bsr.ReadInt();
            RewardLevel = bsr.ReadInt();
            RewardType = bsr.ReadInt();
            RewardData = bsr.ReadUTF8WithLength();
            Probability = bsr.ReadInt();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Unknown node names are skipped, a repeated name keeps its last value, and an absent
			// one leaves the field unchanged. A non-numeric or out-of-range value in an int node
			// makes int.Parse throw and stops the loop there. For example, RewardLevel with text 2
			// sets 2, while an empty Probability node throws.
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "ID")
				{
					ID = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "RewardLevel")
				{
					RewardLevel = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "RewardType")
				{
					RewardType = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "RewardData")
				{
					RewardData = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Probability")
				{
					Probability = int.Parse(nodeList[i].InnerXml);
				}
            }
        }
    }
}
