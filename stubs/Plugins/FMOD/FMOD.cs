// Stand-in for FMOD's low-level C# API (fmod.cs, 1.08): result codes, the native string wrapper and the mixer of FMOD.System.
using System.Runtime.InteropServices;

namespace FMOD
{
    public enum RESULT
    {
        OK,
    }

    // A pointer to a UTF-8 string in native memory, as FMOD hands them to callbacks
    [StructLayout(LayoutKind.Sequential)]
    public struct StringWrapper
    {
        global::System.IntPtr nativeUtf8Ptr;

        public StringWrapper(global::System.IntPtr ptr)
        {
            nativeUtf8Ptr = ptr;
        }

        public static implicit operator string(StringWrapper fstring)
        {
            return Marshal.PtrToStringUTF8(fstring.nativeUtf8Ptr);
        }
    }

    public class System
    {
        // While the mixer is suspended no event's timeline advances
        internal static bool Suspended;

        public RESULT mixerSuspend()
        {
            Suspended = true;
            return RESULT.OK;
        }

        public RESULT mixerResume()
        {
            Suspended = false;
            return RESULT.OK;
        }
    }
}
