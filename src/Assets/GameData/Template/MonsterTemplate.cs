/*
 * Holds one monster definition row and converts it between XML child nodes, a binary stream and
 * typed properties. InitAttributes fills properties by element name. ToDataSteamWriter and
 * ToStructReader write and read all twenty-three fields, nine ints and fourteen strings, in one
 * matching order, and ToDataSteam and ToStruct wrap those two with a new writer or reader for a
 * single record. Number fields are parsed with int.Parse on load. Text fields, including hp, loot,
 * skill, TargetOffset and animations, are carried as raw strings that nothing in this class splits
 * or parses.
 */
using UnityEngine;
using System.Xml;

namespace UNetPkg
{
    public class MonsterTemplate
    {

		/// <summary>
		/// 该值与怪物要创建该怪物使用的预制体index值相同
		/// </summary>		
		private int _Type;
		/// <summary>
		/// 怪物名字
		/// </summary>		
		private string _Name;
		/// <summary>
		/// 血量
		/// </summary>		
		private string _hp;
		/// <summary>
		/// 等级
		/// </summary>		
		private int _level;
		/// <summary>
		/// 类别：1普怪，2第每组开始BOss，3小Boss强怪，4第每组开始小Boss，5bigBoss
		/// </summary>		
		private int _category;
		/// <summary>
		/// 资源名
		/// </summary>		
		private string _Resources;
		/// <summary>
		/// 金币奖励
		/// </summary>		
		private int _Gold;
		/// <summary>
		/// 怪物愤怒值：暂时没用
		/// </summary>		
		private int _Points;
		/// <summary>
		/// 掉落物品
		/// </summary>		
		private string _loot;
		/// <summary>
		/// 怪物技能
		/// </summary>		
		private string _skill;
		/// <summary>
		/// 个数
		/// </summary>		
		private int _count;
		/// <summary>
		/// 父骨骼
		/// </summary>		
		private string _parent;
		/// <summary>
		/// 目标点偏移
		/// </summary>		
		private string _TargetOffset;
		/// <summary>
		/// 击飞方向：指定值，自动检测
		/// </summary>		
		private string _springback;
		/// <summary>
		/// 动作名：暂时没用
		/// </summary>		
		private string _actionName;
		/// <summary>
		/// 攻击反弹：暂时没用
		/// </summary>		
		private int _AttackBack;
		/// <summary>
		/// 技能打击类型    1近战，2中程 3远程
		/// </summary>		
		private int _beatType;
		/// <summary>
		/// 伤害目标逃跑行为链接
		/// </summary>		
		private string _RunAwayContinueAction;
		/// <summary>
		/// 1普通怪，2夺分怪
		/// </summary>		
		private int _MonsterType;
		/// <summary>
		/// 特效处理
		/// </summary>		
		private string _EventAfx;
		/// <summary>
		/// 碰撞音效资源名
		/// </summary>		
		private string _audio;
		/// <summary>
		/// 动画资源：待机，死亡BaoHuan资源
		/// </summary>		
		private string _animations;
		/// <summary>
		/// 迷你新手引导对话
		/// </summary>		
		private string _guide;
		/// <summary>
		/// 该值与怪物要创建该怪物使用的预制体index值相同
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
		/// 怪物名字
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
		/// 血量
		/// </summary>
		public string hp
		{
			// Returns the hit points as text, so callers needing a number must convert it
			// themselves. An unset value on a new object comes back as null.
			get
			{
				return _hp;
			}
			set
			{
				_hp=value;
			}
		}
		/// <summary>
		/// 等级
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
		/// 类别：1普怪，2第每组开始BOss，3小Boss强怪，4第每组开始小Boss，5bigBoss
		/// </summary>
		public int category
		{
			get
			{
				return _category;
			}
			// Accepts any int, and the category codes listed in the summary are not enforced here.
			set
			{
				_category=value;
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
		/// 金币奖励
		/// </summary>
		public int Gold
		{
			get
			{
				return _Gold;
			}
			set
			{
				_Gold=value;
			}
		}
		/// <summary>
		/// 怪物愤怒值：暂时没用
		/// </summary>
		public int Points
		{
			get
			{
				return _Points;
			}
			set
			{
				_Points=value;
			}
		}
		/// <summary>
		/// 掉落物品
		/// </summary>
		public string loot
		{
			get
			{
				return _loot;
			}
			set
			{
				_loot=value;
			}
		}
		/// <summary>
		/// 怪物技能
		/// </summary>
		public string skill
		{
			get
			{
				return _skill;
			}
			set
			{
				_skill=value;
			}
		}
		/// <summary>
		/// 个数
		/// </summary>
		public int count
		{
			get
			{
				return _count;
			}
			set
			{
				_count=value;
			}
		}
		/// <summary>
		/// 父骨骼
		/// </summary>
		public string parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent=value;
			}
		}
		/// <summary>
		/// 目标点偏移
		/// </summary>
		public string TargetOffset
		{
			get
			{
				return _TargetOffset;
			}
			set
			{
				_TargetOffset=value;
			}
		}
		/// <summary>
		/// 击飞方向：指定值，自动检测
		/// </summary>
		public string springback
		{
			get
			{
				return _springback;
			}
			set
			{
				_springback=value;
			}
		}
		/// <summary>
		/// 动作名：暂时没用
		/// </summary>
		public string actionName
		{
			get
			{
				return _actionName;
			}
			set
			{
				_actionName=value;
			}
		}
		/// <summary>
		/// 攻击反弹：暂时没用
		/// </summary>
		public int AttackBack
		{
			get
			{
				return _AttackBack;
			}
			set
			{
				_AttackBack=value;
			}
		}
		/// <summary>
		/// 技能打击类型    1近战，2中程 3远程
		/// </summary>
		public int beatType
		{
			get
			{
				return _beatType;
			}
			set
			{
				_beatType=value;
			}
		}
		/// <summary>
		/// 伤害目标逃跑行为链接
		/// </summary>
		public string RunAwayContinueAction
		{
			get
			{
				return _RunAwayContinueAction;
			}
			set
			{
				_RunAwayContinueAction=value;
			}
		}
		/// <summary>
		/// 1普通怪，2夺分怪
		/// </summary>
		public int MonsterType
		{
			get
			{
				return _MonsterType;
			}
			set
			{
				_MonsterType=value;
			}
		}
		/// <summary>
		/// 特效处理
		/// </summary>
		public string EventAfx
		{
			get
			{
				return _EventAfx;
			}
			set
			{
				_EventAfx=value;
			}
		}
		/// <summary>
		/// 碰撞音效资源名
		/// </summary>
		public string audio
		{
			get
			{
				return _audio;
			}
			set
			{
				_audio=value;
			}
		}
		/// <summary>
		/// 动画资源：待机，死亡BaoHuan资源
		/// </summary>
		public string animations
		{
			get
			{
				return _animations;
			}
			set
			{
				_animations=value;
			}
		}
		/// <summary>
		/// 迷你新手引导对话
		/// </summary>
		public string guide
		{
			get
			{
				return _guide;
			}
			set
			{
				_guide=value;
			}
		}

        /// <summary>
        /// 转换为二进制的数据流
        /// </summary>
        /// <param name="result">返回数据字节流</param>
        /// <returns>返回数据长度</returns>
        public int ToDataSteam(out byte[] result)
        {
            // A fresh writer receives only this record's twenty-three fields. The buffer is taken
            // before Dispose and its length returned.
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
            // The reader is built over the whole array and handed to ToStructReader, which reads
            // from wherever that reader starts. The bytes must hold the fields in the order and
            // kinds ToDataSteamWriter wrote them.
            ByteStreamReader bsr = new ByteStreamReader(data);
            ToStructReader(ref bsr);
            bsr.Dispose();
        }

        /// <summary>
        /// Ints and strings are interleaved, and ToStructReader must read them back in this exact
        /// order and kind because it relies on position, not names. The writer is by ref, so
        /// further records can follow in the same stream.
        /// </summary>
        public void ToDataSteamWriter(ref ByteStreamWriter bsw)
        {
            bsw.WriteInt(Type);
            bsw.WriteUTF8WithLength(Name);
            // hp goes out as a string, matching its property type. Writing it as an int would
            // require the read at the same position in ToStructReader to change too.
            bsw.WriteUTF8WithLength(hp);
            bsw.WriteInt(level);
            bsw.WriteInt(category);
            bsw.WriteUTF8WithLength(Resources);
            bsw.WriteInt(Gold);
            bsw.WriteInt(Points);
            bsw.WriteUTF8WithLength(loot);
            bsw.WriteUTF8WithLength(skill);
            bsw.WriteInt(count);
            bsw.WriteUTF8WithLength(parent);
            bsw.WriteUTF8WithLength(TargetOffset);
            bsw.WriteUTF8WithLength(springback);
            bsw.WriteUTF8WithLength(actionName);
            bsw.WriteInt(AttackBack);
            bsw.WriteInt(beatType);
            bsw.WriteUTF8WithLength(RunAwayContinueAction);
            bsw.WriteInt(MonsterType);
            bsw.WriteUTF8WithLength(EventAfx);
            bsw.WriteUTF8WithLength(audio);
            bsw.WriteUTF8WithLength(animations);
            bsw.WriteUTF8WithLength(guide);
        }

        /// <summary>
        /// Each call advances the caller's reader, so consecutive monsters in one stream are read
        /// by calling this repeatedly with the same reader.
        /// </summary>
        public void ToStructReader(ref ByteStreamReader bsr)
        {
            Type = bsr.ReadInt();
            Name = bsr.ReadUTF8WithLength();
            hp = bsr.ReadUTF8WithLength();
            level = bsr.ReadInt();
            category = bsr.ReadInt();
            Resources = bsr.ReadUTF8WithLength();
            Gold = bsr.ReadInt();
            Points = bsr.ReadInt();
            loot = bsr.ReadUTF8WithLength();
            skill = bsr.ReadUTF8WithLength();
            count = bsr.ReadInt();
            parent = bsr.ReadUTF8WithLength();
            TargetOffset = bsr.ReadUTF8WithLength();
            springback = bsr.ReadUTF8WithLength();
            actionName = bsr.ReadUTF8WithLength();
            AttackBack = bsr.ReadInt();
            beatType = bsr.ReadInt();
            RunAwayContinueAction = bsr.ReadUTF8WithLength();
            MonsterType = bsr.ReadInt();
            EventAfx = bsr.ReadUTF8WithLength();
            audio = bsr.ReadUTF8WithLength();
            animations = bsr.ReadUTF8WithLength();
            guide = bsr.ReadUTF8WithLength();
        }        
		/// <summary>
        /// 根据XmlNodeList初始化对象
        /// </summary>
		public void InitAttributes(XmlNodeList nodeList)
        {
			// Every node is compared against all twenty-three names. Unrecognized names are
			// ignored, repeated names keep the last value, and fields without a node keep their
			// earlier value, which on a new object is 0 or null.
			for (int i = 0; i < nodeList.Count; i++)
            {
				if (nodeList[i].Name == "Type")
				{
					// int.Parse throws on empty, non-numeric or out-of-range text. For example, a
					// Type node of 3 sets Type to 3, but an empty level node throws and the
					// remaining nodes are not processed.
					Type = int.Parse(nodeList[i].InnerXml);
				}
				// These are independent if statements, not an else chain, so each node is tested
				// against every remaining name even after a match. With distinct names at most one
				// branch runs per node.
				if (nodeList[i].Name == "Name")
				{
					Name = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "hp")
				{
					// hp is copied as inner markup, not parsed, so a value such as 120 stays the
					// string 120 and no format is checked.
					hp = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "level")
				{
					level = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "category")
				{
					category = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Resources")
				{
					Resources = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "Gold")
				{
					Gold = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "Points")
				{
					Points = int.Parse(nodeList[i].InnerXml);
				}
				// InnerXml returns markup, so escaped characters like &lt; stay escaped, and any
				// child elements arrive as tag text in the string.
				if (nodeList[i].Name == "loot")
				{
					loot = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "skill")
				{
					skill = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "count")
				{
					count = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "parent")
				{
					parent = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "TargetOffset")
				{
					TargetOffset = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "springback")
				{
					springback = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "actionName")
				{
					actionName = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "AttackBack")
				{
					AttackBack = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "beatType")
				{
					beatType = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "RunAwayContinueAction")
				{
					RunAwayContinueAction = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "MonsterType")
				{
					// MonsterType and category are separate ints parsed the same way. Neither is
					// compared here against the codes in its summary.
					MonsterType = int.Parse(nodeList[i].InnerXml);
				}
				if (nodeList[i].Name == "EventAfx")
				{
					EventAfx = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "audio")
				{
					audio = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "animations")
				{
					animations = nodeList[i].InnerXml;
				}
				if (nodeList[i].Name == "guide")
				{
					// guide, like the other text fields, takes the node's inner markup directly,
					// so an empty element gives an empty string rather than null.
					guide = nodeList[i].InnerXml;
				}
            }
        }
    }
}
