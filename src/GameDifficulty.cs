/*
 * Seven difficulty levels, declared in order from easy up to impossible.
 */
using System;

[Serializable]
public enum GameDifficulty
{
    easy,
    medium,
    hard,
    extreme,
    insane,
    madness,
    impossible,
}
