/*
 * Keeps the player's level progress in a GameData object and persists it with BinaryFormatter to a
 * file under Application.persistentDataPath. Initialize loads that file. If the file is missing or
 * unreadable, it builds six default original-level records, creates a custom-level folder on
 * desktop and saves. Records are found by id together with the custom flag. The setters change
 * them in memory only, so Save must be called to keep changes.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One stored record per level; an original level and a custom level may share an id and are told
/// apart by isCustom.
/// </summary>
[System.Serializable]
public class LevelData{
  public int id;
  public bool isCustom;
  public bool isUnlocked = false;
  public float bestTime;
  public int bestRank;
  public bool isCompleted;
  public bool isEndless = false;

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

  public GameData(){
    needsTutorialAtBeginning = true;
    levels = new List<LevelData>();
  }
}


public class SaveLoad : MonoBehaviour {
	private static SaveLoad instance;

	public GameData gameData;

	public static SaveLoad Instance {
		get { return instance; }
	}

	public void Awake() => 	instance = this;

	public void Initialize() {
		print(Application.persistentDataPath);
		gameData = new GameData();

		// A successful Load replaces gameData; on failure, the fresh empty GameData created above
		// is filled with defaults instead.
		if (Load() == false) {
			CreateCustomLevelFolder();

			InitializeGameData();

			Save();
		}
	}

	private void CreateCustomLevelFolder() {
		if (Overlord.Instance.isDesktop) {
			string customLevelPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "rebel rabbit");
			string path = Path.Combine(customLevelPath, "64.0");

			if (Directory.Exists(path) == false)
				Directory.CreateDirectory(path);
		}
	}

	private void InitializeGameData() {
		LevelData level1 = new LevelData(1, false, 0, 0, false);
		LevelData level2 = new LevelData(2, false, 0, 0, false);
		LevelData level3 = new LevelData(3, false, 0, 0, false);
		LevelData level4 = new LevelData(4, false, 0, 0, false);
		LevelData level5 = new LevelData(5, false, 0, 0, false);
		LevelData level6 = new LevelData(6, false, 0, 0, false);
		// Level 6 is the endless level.
		level6.isEndless = true;

		gameData.levels.Add(level1);
		gameData.levels.Add(level2);
		gameData.levels.Add(level3);
		gameData.levels.Add(level4);
		gameData.levels.Add(level5);
		gameData.levels.Add(level6);
	}

	public void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		// FileMode.Create truncates any existing save before the new data is written.
		FileStream fs = File.Open(Application.persistentDataPath + "/64.dat", FileMode.Create);
		
		bf.Serialize(fs, gameData);
		fs.Close();
	}
	
	public bool Load() {
		bool foundSave = false;

		if (File.Exists(Application.persistentDataPath + "/64.dat")) {
			foundSave = true;

			try {
				BinaryFormatter bf = new BinaryFormatter();
				using (FileStream fs = File.Open(Application.persistentDataPath + "/64.dat", FileMode.Open)) {
					gameData = (GameData)bf.Deserialize(fs);
				}
			} catch (Exception) {
				DeleteData();
				foundSave = false;
			}
		}

		return foundSave;
	}

	public void DeleteData() => File.Delete(Application.persistentDataPath + "/64.dat");

	public LevelData GetLevel(int id, bool isCustom) {
		foreach (var level in gameData.levels) {
			if (level.id == id && level.isCustom == isCustom)
				return level;
		}

		return null;
	}

	/// <summary>
	/// Keeps the larger of the stored time and the new time; for example, a stored 12.5 and a new
	/// 10 leaves 12.5. An unknown original level is ignored, while an unknown custom level gets a
	/// new, uncompleted record.
	/// </summary>
	public void SetBestTime(int id, float time, bool isCustom = false) {
		LevelData level = GetLevel(id, isCustom);

		if (level != null) {
			if (level.bestTime < time)
				level.bestTime = time;
		} else {
			if (isCustom) {
				LevelData newLevel = new LevelData(id, true, time, 0, false);

				gameData.levels.Add(newLevel);
			}
		}
	}

	/// <summary>
	/// Time and rank each keep the higher of the old and new values, and the level is marked
	/// completed.
	/// </summary>
	public void SetLevelAsCompleted(int id, float time, int rank, bool isCustom) {
		LevelData level = GetLevel(id, isCustom);

		if (level != null) {
			level.bestTime = (level.bestTime > time)? level.bestTime : time;
			level.bestRank = (level.bestRank > rank)? level.bestRank : rank;
			level.isCompleted = true;
		} else {
			if (isCustom) {
				LevelData newLevel = new LevelData(id, true, time, rank, true);

				gameData.levels.Add(newLevel);
			}
		}
	}

	public float GetBestTime(int id, bool isCustom) {
		LevelData level = GetLevel(id, isCustom);

		if (level != null) 
			return level.bestTime;
		else
			return 0;
	}

	public int GetRank(int id, bool isCustom) {
		LevelData level = GetLevel(id, isCustom);

		if (level != null) 
			return level.bestRank;
		else
			return 0;
	}

	/// <summary>
	/// True only when the ranks of original levels 1 to 5 sum to 15, for example rank 3 on each; a
	/// missing level adds 0.
	/// </summary>
	public bool AreOriginalLevelsWithPerfectRank() {
		int rankSum = 0;

		for (int i = 0; i < 5; i++)
			rankSum += GetRank(i + 1, false);

		if (rankSum == (3 * 5))
			return true;

		return false;
	}

	/// <summary>
	/// A missing original level counts as completed, whereas GetCompletedStatusFromCustomLevel
	/// treats a missing custom level as not completed.
	/// </summary>
	public bool GetCompletedStatusFromOriginalLevel(int id) {
		LevelData level = GetLevel(id, false);

		if (level != null) 
			return level.isCompleted;
		else
			return true;
	}

	public bool GetCompletedStatusFromCustomLevel(int id) {
		LevelData level = GetLevel(id, true);

		if (level != null) 
			return level.isCompleted;
		else
			return false;
	}
}
