/*
 * Enum of three firing choices, Single, Burst and Auto, numbered zero to two.
 */
using System;

[Serializable]
public enum BurstMode
{
    Single = 0,
    Burst = 1,
    Auto = 2
}
