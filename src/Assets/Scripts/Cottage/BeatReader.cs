/*
 * Loads a beat file's text, parses it and fills a LevelBeat. The text comes from the hot-update
 * directory when asked for and present, otherwise from the local bundle. Each SECTION becomes a
 * SectionBeat, each GROUP a GroupBeat, and each RECORD a BeatData wrapped in a BeatInfo with its
 * section's BPM. Missing numeric attributes fall back to the defaults passed to GetFloat.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

/// <summary>
/// Reads a level's beat file (xml/&lt;musicbeat&gt;.xml):
/// RECORDS(GuideReminder) > SECTION(BPM, BossHp, SectionStartTime, SectionEndTime, LoopCount, sectionStyle, InfiniteLevelReachCountNeed)
/// > GROUP(BeatLength, Level: endless mode level) > RECORD(BeatData fields, AttackTime)
/// </summary>
public class BeatReader
{
    /// <summary>
    /// Created lazily; after Destroy the next GetInstance builds a new reader.
    /// </summary>
    private static BeatReader _instance;

    public static BeatReader GetInstance()
    {
        if (_instance == null)
        {
            _instance = new BeatReader();
        }
        return _instance;
    }

    public void Destroy()
    {
        _instance = null;
    }

    public IEnumerator ReadBeatFile(string filename, LevelBeat levelBeat, bool fromSd)
    {
        string asset = null;
        // The SD copy is used only when fromSd is set and the file exists there.
        if (fromSd && System.IO.File.Exists(ResHotUpdateManager.SD_ROOT + "xml/" + filename))
        {
            asset = Utility.LoadAssetBundle("xml/" + filename, filename);
        }
        else
        {
            asset = Utility.LoadAssetBundleFromLocal(filename);
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(asset);
        XmlElement root = (XmlElement)xmlDoc.SelectSingleNode("RECORDS");

        // LoadXml throws before this line on bad text, so a failed parse leaves the previous beats
        // in place.
        levelBeat.Clear();
        // Any value other than "1", including a missing attribute, gives false.
        levelBeat.GuideReminder = root.GetAttribute("GuideReminder") == "1";
        foreach (XmlElement sectionNode in root.SelectNodes("SECTION"))
        {
            SectionBeat section = new SectionBeat();
            // The default of 120 BPM gives BeatInfo a beat of 60/120 = 0.5 s.
            section.BPM = GetFloat(sectionNode, "BPM", 120f);
            // Integer attributes are read as floats and truncated, so "2.7" becomes 2.
            section.BossHp = (int)GetFloat(sectionNode, "BossHp", 0);
            section.SectionStartTime = GetFloat(sectionNode, "SectionStartTime", 0);
            section.SectionEndTime = GetFloat(sectionNode, "SectionEndTime", 0);
            section.LoopCount = (int)GetFloat(sectionNode, "LoopCount", 0);
            section.sectionStyle = (SectionStyle)(int)GetFloat(sectionNode, "sectionStyle", 0);
            string need = sectionNode.GetAttribute("InfiniteLevelReachCountNeed");
            // "3,5" gives [3, 5], and a missing attribute gives an empty array; a non-integer
            // entry throws.
            section.InfiniteLevelReachCountNeed = need == string.Empty ? new int[0] : Array.ConvertAll(need.Split(','), int.Parse);

            foreach (XmlElement groupNode in sectionNode.SelectNodes("GROUP"))
            {
                GroupBeat group = new GroupBeat();
                group.BeatLength = GetFloat(groupNode, "BeatLength", 0);
                group.Level = (int)GetFloat(groupNode, "Level", 0);
                foreach (XmlElement beatNode in groupNode.SelectNodes("RECORD"))
                {
                    BeatData data = new BeatData();
                    // Type must be a BEAT_TYPE name or number; a missing Type is an empty string
                    // and makes Enum.Parse throw.
                    data.Type = (BEAT_TYPE)Enum.Parse(typeof(BEAT_TYPE), beatNode.GetAttribute("Type"));
                    data.mTime = GetFloat(beatNode, "mTime", 0);
                    data.mMonsterIndex = (int)GetFloat(beatNode, "mMonsterIndex", 0);
                    data.mMonsterSkill = (int)GetFloat(beatNode, "mMonsterSkill", 0);
                    data.Parent = beatNode.GetAttribute("Parent");
                    data.CreateZoomFactor = GetFloat(beatNode, "CreateZoomFactor", 1f);
                    data.ZoomFactor = GetFloat(beatNode, "ZoomFactor", 1f);
                    data.Alpha = GetFloat(beatNode, "Alpha", 1f);
                    data.UDID = (int)GetFloat(beatNode, "UDID", 0);
                    data.AudioHintName = beatNode.GetAttribute("AudioHintName");
                    data.ExtraData = beatNode.GetAttribute("ExtraData");
                    data.ActionID = (int)GetFloat(beatNode, "ActionID", 0);
                    data.AttackActionId = (int)GetFloat(beatNode, "AttackActionId", -1);
                    // AttackTime defaults to mTime. At 120 BPM, MoveInterval is then 0 - 0.5/5 =
                    // -0.1.
                    group.Add(new BeatInfo(data, GetFloat(beatNode, "AttackTime", data.mTime), section.BPM));
                }
                // Any group carrying a Level attribute, even Level="0", goes to the endless-mode
                // buckets.
                section.AddGroup(group, groupNode.HasAttribute("Level"));
            }
            levelBeat.Add(section);
        }
        // All parsing happens before the first yield, so one step of the coroutine finishes the
        // load.
        yield break;
    }

    private static float GetFloat(XmlElement node, string name, float defaultValue)
    {
        string val = node.GetAttribute(name);
        // Invariant culture keeps "1.5" valid whatever the device locale; a malformed value
        // throws.
        return val == string.Empty ? defaultValue : float.Parse(val, CultureInfo.InvariantCulture);
    }
}
