// Stand-in for FMOD Studio's C# API (fmod_studio.cs, 1.08): event instances whose timeline runs with game time and calls back at markers.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED = 2,
    }

    [Flags]
    public enum EVENT_CALLBACK_TYPE : uint
    {
        TIMELINE_MARKER = 0x00000800,
    }

    public delegate RESULT EVENT_CALLBACK(EVENT_CALLBACK_TYPE type, IntPtr eventInstance, IntPtr parameters);

    [StructLayout(LayoutKind.Sequential)]
    public struct TIMELINE_MARKER_PROPERTIES
    {
        public StringWrapper name;
        public int position;
    }

    public class EventDescription
    {
        internal string Path;
        internal int Length;
        internal bool Loop;
        internal List<KeyValuePair<int, string>> Markers = new List<KeyValuePair<int, string>>();
        // Loop region: while the parameter's value is in [RegionMin, RegionMax), reaching RegionEnd goes back to RegionStart
        internal int RegionStart, RegionEnd;
        internal string RegionParameter;
        internal float RegionMin, RegionMax;

        public RESULT getLength(out int length)
        {
            length = Length;
            return RESULT.OK;
        }
    }

    public class ParameterInstance
    {
        internal float mValue;

        public RESULT setValue(float value)
        {
            mValue = value;
            return RESULT.OK;
        }
    }

    public class EventInstance
    {
        static readonly List<EventInstance> sPlaying = new List<EventInstance>();
        static int sNextHandle;

        readonly EventDescription mDescription;
        readonly IntPtr mHandle = new IntPtr(++sNextHandle);
        readonly Dictionary<string, ParameterInstance> mParameters = new Dictionary<string, ParameterInstance>();
        double mPosition;
        bool mPlaying;
        bool mPaused;
        float mVolume = 1f;
        EVENT_CALLBACK mCallback;
        EVENT_CALLBACK_TYPE mCallbackMask;

        internal EventInstance(EventDescription description)
        {
            mDescription = description;
        }

        public RESULT start()
        {
            if (mPlaying)
            {
                mPosition = 0;
            }
            mPlaying = true;
            if (!sPlaying.Contains(this))
            {
                sPlaying.Add(this);
            }
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            // The mode is ignored here and the event stops at once, while in FMOD ALLOWFADEOUT
            // lets fade-outs play before the instance stops.
            mPlaying = false;
            mPosition = 0;
            sPlaying.Remove(this);
            return RESULT.OK;
        }

        public RESULT release()
        {
            // Does nothing here, while in FMOD release frees the instance once it has stopped and
            // its handle is invalid after that.
            return RESULT.OK;
        }

        public RESULT setPaused(bool paused)
        {
            mPaused = paused;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            // Only PLAYING or STOPPED is given here, while FMOD also reports states such as
            // STARTING and STOPPING.
            state = mPlaying ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT setTimelinePosition(int position)
        {
            mPosition = position;
            return RESULT.OK;
        }

        public RESULT getTimelinePosition(out int position)
        {
            position = (int)mPosition;
            return RESULT.OK;
        }

        public RESULT getDescription(out EventDescription description)
        {
            description = mDescription;
            return RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            mVolume = volume;
            return RESULT.OK;
        }

        public RESULT getVolume(out float volume, out float finalvolume)
        {
            volume = mVolume;
            // Here finalvolume repeats the set volume, while in FMOD it is the final combined
            // volume, which other sources can change.
            finalvolume = mVolume;
            return RESULT.OK;
        }

        public RESULT getParameter(string name, out ParameterInstance instance)
        {
            // An unknown name makes a new parameter here, while FMOD returns an error for a name
            // the event does not have.
            if (!mParameters.TryGetValue(name, out instance))
            {
                instance = new ParameterInstance();
                mParameters[name] = instance;
            }
            return RESULT.OK;
        }

        public RESULT setParameterValue(string name, float value)
        {
            ParameterInstance parameter;
            getParameter(name, out parameter);
            return parameter.setValue(value);
        }

        public RESULT setCallback(EVENT_CALLBACK callback, EVENT_CALLBACK_TYPE callbackmask)
        {
            mCallback = callback;
            mCallbackMask = callbackmask;
            return RESULT.OK;
        }

        // Advances every playing, unpaused event by ms milliseconds (called once a frame)
        internal static void AdvanceAll(double ms)
        {
            foreach (EventInstance ins in sPlaying.ToArray())
            {
                if (!ins.mPaused)
                {
                    ins.Advance(ms);
                }
            }
        }

        void Advance(double ms)
        {
            double from = mPosition;
            double to = mPosition + ms;
            int length = Math.Max(mDescription.Length, 1);
            ParameterInstance region;
            if (mDescription.RegionParameter != null && from < mDescription.RegionEnd && to >= mDescription.RegionEnd
                && mParameters.TryGetValue(mDescription.RegionParameter, out region)
                && region.mValue >= mDescription.RegionMin && region.mValue < mDescription.RegionMax)
            {
                FireMarkers(from, mDescription.RegionEnd);
                from = mDescription.RegionStart;
                to = from + to - mDescription.RegionEnd;
            }
            while (mPlaying)
            {
                double end = Math.Min(to, length);
                FireMarkers(from, end);
                if (to < length)
                {
                    mPosition = to;
                    return;
                }
                if (!mDescription.Loop)
                {
                    mPosition = 0;
                    mPlaying = false;
                    sPlaying.Remove(this);
                    return;
                }
                from = 0;
                to -= length;
            }
        }

        void FireMarkers(double from, double to)
        {
            if (mCallback == null || (mCallbackMask & EVENT_CALLBACK_TYPE.TIMELINE_MARKER) == 0)
            {
                return;
            }
            foreach (KeyValuePair<int, string> marker in mDescription.Markers)
            {
                if (marker.Key >= from && marker.Key < to && mPlaying && mCallback != null)
                {
                    IntPtr name = Marshal.StringToCoTaskMemUTF8(marker.Value);
                    IntPtr props = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TIMELINE_MARKER_PROPERTIES)));
                    try
                    {
                        TIMELINE_MARKER_PROPERTIES p = new TIMELINE_MARKER_PROPERTIES();
                        p.name = new StringWrapper(name);
                        p.position = marker.Key;
                        Marshal.StructureToPtr(p, props, false);
                        mCallback(EVENT_CALLBACK_TYPE.TIMELINE_MARKER, mHandle, props);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(props);
                        Marshal.FreeCoTaskMem(name);
                    }
                }
            }
        }
    }
}
