/*
 * Describes a logging target with separate log, warning and error calls.
 */
using UnityEngine;

namespace UNetPkg
{
    public interface IUNetLog
    {
        void Log(string logStr);
        void Warning(string warningStr);
        void Error(string errorStr);
    }
}
