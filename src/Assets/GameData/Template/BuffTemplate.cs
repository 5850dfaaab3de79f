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

		/// <summary>
        /// Initialises the object from an XmlNodeList
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Unknown node names are ignored, and a repeated name overwrites the earlier value.
			// int.Parse and float.Parse throw on non-numeric text. The invariant culture makes
			// "1.5" read the same on every device locale.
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
					Time = float.Parse(nodeList[i].InnerXml, System.Globalization.CultureInfo.InvariantCulture);
				}
            }
        }
    }
}
