// Stand-in for FMOD's Unity integration (FMODUnity.RuntimeManager): events come from a plain text file standing for the banks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>
    /// Builds event descriptions from the StreamingAssets text file on first lookup instead of from
    /// FMOD banks, and on each engine frame advances every event instance's timeline by the
    /// unscaled frame time in milliseconds, except while the low-level mixer is suspended.
    /// </summary>
    public static class RuntimeManager
    {
        // The banks: StreamingAssets/FMODBanks.txt (format: LoadBanks)
        public const string BANK_FILE = "FMODBanks.txt";
        public const int DEFAULT_LENGTH = 2000;

        static Dictionary<string, EventDescription> sEvents;
        static FMOD.System sLowlevelSystem = new FMOD.System();

        static RuntimeManager()
        {
            EngineHost.FrameUpdate += Update;
        }

        public static FMOD.System LowlevelSystem
        {
            get { return sLowlevelSystem; }
        }

        static void Update()
        {
            if (!FMOD.System.Suspended)
            {
                EventInstance.AdvanceAll(Time.unscaledDeltaTime * 1000.0);
            }
        }

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(GetEventDescription(path));
        }

        public static void PlayOneShot(string path)
        {
            EventInstance instance = CreateInstance(path);
            instance.start();
            instance.release();
        }

        public static EventDescription GetEventDescription(string path)
        {
            if (sEvents == null)
            {
                sEvents = LoadBanks(Path.Combine(Application.streamingAssetsPath, BANK_FILE));
            }
            EventDescription description;
            if (!sEvents.TryGetValue(path, out description))
            {
                // FMODUnity throws EventNotFoundException for a path it cannot find; this stub
                // instead returns an event of the default length.
                description = new EventDescription { Path = path, Length = DEFAULT_LENGTH };
            }
            return description;
        }

        // "<event path> | <length ms> [| loop]" lines, each followed by its "@<ms> <marker name>" lines and at most one
        // "~<start ms> <end ms> <parameter> <min> <max>" loop region
        static Dictionary<string, EventDescription> LoadBanks(string file)
        {
            Dictionary<string, EventDescription> events = new Dictionary<string, EventDescription>();
            if (!File.Exists(file))
            {
                Debug.LogWarning("FMOD banks not found: " + file);
                return events;
            }
            EventDescription current = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("@"))
                {
                    int space = line.IndexOf(' ');
                    current.Markers.Add(new KeyValuePair<int, string>(
                        int.Parse(line.Substring(1, space - 1), CultureInfo.InvariantCulture), line.Substring(space + 1).Trim()));
                    continue;
                }
                if (line.StartsWith("~"))
                {
                    string[] region = line.Substring(1).Split(' ');
                    current.RegionStart = int.Parse(region[0], CultureInfo.InvariantCulture);
                    current.RegionEnd = int.Parse(region[1], CultureInfo.InvariantCulture);
                    current.RegionParameter = region[2];
                    current.RegionMin = float.Parse(region[3], CultureInfo.InvariantCulture);
                    current.RegionMax = float.Parse(region[4], CultureInfo.InvariantCulture);
                    continue;
                }
                string[] parts = line.Split('|');
                current = new EventDescription
                {
                    Path = parts[0].Trim(),
                    Length = int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture),
                    Loop = parts.Length > 2 && parts[2].Trim() == "loop",
                };
                events[current.Path] = current;
            }
            return events;
        }
    }
}
