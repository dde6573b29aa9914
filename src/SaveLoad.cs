using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelData{
  public int id;
  public bool isCustom;
  public bool isUnlocked = false;
  public float bestTime;
  public int bestRank;
  public bool isCompleted;
  public bool isEndless = false;

  /// <summary>
  /// isUnlocked is not set here and stays false.
  /// </summary>
  public LevelData(int id, bool isCustom, float bestTime, int bestRank, bool isCompleted){
    this.id = id;
    this.isCustom = isCustom;
    this.bestTime = bestTime;
    this.bestRank = bestRank;
    this.isCompleted = isCompleted;
    isEndless = false;
  }
}

[System.Serializable]
public class GameData{
  public bool needsTutorialAtBeginning;
  public List<LevelData> levels;

  /// <summary>
  /// A fresh save asks for the tutorial and has no level records.
  /// </summary>
  public GameData(){
    needsTutorialAtBeginning = true;
    levels = new List<LevelData>();
  }
}
