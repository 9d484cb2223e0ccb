/*
 * Three times of day, declared in the order mourning, afternoon, night.
 */
using System;

[Serializable]
public enum dayTime
{
    mourning,
    afternoon,
    night,
}
