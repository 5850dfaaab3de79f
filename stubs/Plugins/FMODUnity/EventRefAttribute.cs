// Stand-in for FMODUnity.EventRefAttribute: marks a string field as an FMOD event path (editor picker only).
using System;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }
}
