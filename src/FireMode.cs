/*
 * Same three members and values as BurstMode: Single, Burst, Auto.
 */
using System;

[Serializable]
public enum FireMode
{
    Single = 0,
    Burst = 1,
    Auto = 2
}
