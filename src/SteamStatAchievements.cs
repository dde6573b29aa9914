/*
 * Serializable records for a Steam stat and an achievement; GameStat works out its scope and value
 * type from the underscore-separated parts of its ID.
 */
using System;
using Steamworks;
using UnityEngine;

[Serializable]
public class GameStat
{
    public string ID;
    public StatType type;
    public float currentFloatValue;
    public int currentIntValue;
    public double currentDoubleValue;
    public long currentLongValue;
    public bool isGlobal;

    public GameStat(string ID)
    {
        this.ID = ID;
        SetGlobalTypeFromName();
        SetVariableTypeFromName();
    }

    /// <summary>
    /// The second segment decides scope, so "ST_GLOBAL_INT_PLAYERS_LEVEL_1" is global and any other
    /// second part is not. IDs need at least three segments, or these splits throw.
    /// </summary>
    private void SetGlobalTypeFromName()
    {
        string[] names = ID.Split('_');
        isGlobal = (names[1] == "GLOBAL");
    }

    private void SetVariableTypeFromName()
    {
        string[] names = ID.Split('_');
        // The third segment picks the type; any value other than INT or FLOAT becomes AVG.
        if (names[2] == "INT")
        {
            type = StatType.INT;
        }
        else if (names[2] == "FLOAT")
        {
            type = StatType.FLOAT;
        }
        else
        {
            type = StatType.AVG;
        }
    }
}

[Serializable]
public class GameAchievement
{
    public string ID;
    public string title;
    public string description;
    public bool isAchieved;

    public GameAchievement(string ID)
    {
        this.ID = ID;
    }
}
