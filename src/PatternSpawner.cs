using System.IO;
using UnityEngine;
using SimpleJSON;
using Controller;

/// <summary>
/// Spawns the movers of the level file, one pattern after the other. Each entry is [time, type,
/// side, speed] and spawns when the song reaches its time.
/// </summary>
public class PatternSpawner : MonoBehaviour
{
	private const int _TIME = 0;
	private const int _TYPE = 1;
	private const int _SIDE = 2;
	private const int _SPEED = 3;

	public bool canSpawn;

	private JSONNode levelData;
	private int firstPattern;
	private int currentPattern;
	private int spawnIndex;
	private float lastSongTime;

	void Start()
	{
		Initialize();
	}

	/// <summary>
	/// Reads the level file (each tutorial phase of level 1 has its own) and hands its rank
	/// thresholds to the GUI.
	/// </summary>
	public void Initialize()
	{
		string json;
		if (Overlord.Instance.isCustomLevel)
			json = File.ReadAllText(Overlord.Instance.customLevelPath);
		else if (Overlord.Instance.currentLevel == 1)
			json = Resources.Load<TextAsset>("Levels/patterns-1-" + Overlord.Instance.tutorialPhase).text;
		else
			json = Resources.Load<TextAsset>("Levels/patterns-" + Overlord.Instance.currentLevel).text;

		levelData = JSON.Parse(json);

		// Level 1 numbers its patterns from 0, the others from 1.
		firstPattern = (Overlord.Instance.currentLevel == 1 && !Overlord.Instance.isCustomLevel) ? 0 : 1;
		currentPattern = firstPattern - 1;
		spawnIndex = 0;

		JSONNode ranks = levelData["ranks"];
		GUI_C.Instance.SetCombosForRanks(ranks[0].AsInt, ranks[1].AsInt, ranks[2].AsInt, ranks[3].AsInt);
	}

	public void ResetValues()
	{
		currentPattern = firstPattern;
		spawnIndex = 0;
		canSpawn = true;
	}

	public void Spawn_New_Pattern()
	{
		currentPattern++;
		spawnIndex = 0;
		canSpawn = true;
	}

	public void Stop_Spawning()
	{
		canSpawn = false;
	}

	void Update()
	{
		// The song's own clock, which a restart has already set back.
		float songTime = Game_C.Instance.compAudio.time;

		// When the looping song starts over, so do the patterns.
		if (songTime < lastSongTime)
		{
			currentPattern = firstPattern;
			spawnIndex = 0;
		}
		lastSongTime = songTime;

		if (!canSpawn)
			return;

		JSONNode pattern = levelData[currentPattern + ""];
		while (spawnIndex < pattern.Count && pattern[spawnIndex][_TIME].AsFloat <= songTime)
		{
			Spawn(pattern[spawnIndex]);
			spawnIndex++;
		}

		if (spawnIndex >= pattern.Count && levelData[(currentPattern + 1) + ""].Count > 0)
		{
			Spawn_New_Pattern();
		}
	}

	/// <summary>
	/// A diagonal mover needs the walls turned, a straight one needs them back to normal.
	/// </summary>
	private void Spawn(JSONNode entry)
	{
		Enums.Direction side = GetSide(entry[_SIDE].Value);
		bool isDiagonal = side > Enums.Direction.None;

		if (isDiagonal && !Game_C.Instance.areWallsRotated)
		{
			Game_C.Instance.areWallsRotated = true;
			Game_C.Instance.goWalls.GetComponent<Animator>().SetTrigger("rotation_on");
			GUI_C.Instance.RotateGUI();
		}
		else if (!isDiagonal && Game_C.Instance.areWallsRotated)
		{
			Event_C.Instance.RotateWallsToNormal();
		}

		Enums.MoverType type = (entry[_TYPE].Value == "friend") ? Enums.MoverType.Friend : Enums.MoverType.Enemy;
		MoverPooler.Instance.GetInactiveMover().Spawn(type, side, entry[_SPEED].AsFloat);
	}

	private Enums.Direction GetSide(string code)
	{
		switch (code.ToUpper())
		{
			case "L":
				return Enums.Direction.Left;
			case "U":
				return Enums.Direction.Up;
			case "R":
				return Enums.Direction.Right;
			case "D":
				return Enums.Direction.Down;
			case "LU":
				return Enums.Direction.LeftUp;
			case "UR":
				return Enums.Direction.UpRight;
			case "RD":
				return Enums.Direction.RightDown;
			case "DL":
				return Enums.Direction.DownLeft;
			default:
				return Enums.Direction.None;
		}
	}
}
