/*
 * Bit flags for analytics services that can be combined; for example, TALKINGDATA | FLURRY = 5.
 */
using System;

[Flags]
public enum ANALYTICS_TYPE
{
    TALKINGDATA = 1,
    UMENG = 2,
    FLURRY = 4,
}
