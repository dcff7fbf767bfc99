/*
 * Serializable description of a level: its name, a difficulty from 0 to 100, tags text, and its
 * category, which is hidden in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
    [Serializable]
    public enum Type { Normal, Challenge, Reward, Start, Tutorial }

    public string name;
    [Range(0, 100)]
    public int difficulty;
    public string tags;

    [HideInInspector]
    public Type type;

    public override string ToString()
    {
        return "{Level: " + name + ", type: " + type + ", difficulty: " + difficulty + "}";
    }
}
