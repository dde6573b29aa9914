/*
 * Fires scripted shots from this object's Model in time with the song. Start loads and parses a
 * JSON pattern file for the current level. Each frame, while Game_C allows shooting and
 * canAutomaticShoot is set, Update fires every entry of the current pattern whose time has come.
 * spawnIndex tracks progress within a pattern, and pattern_to_spawn selects the pattern.
 */
using System;
using UnityEngine;
using SimpleJSON;
using Player;
using Controller;

public class AutomaticShooter : MonoBehaviour
{
    private static AutomaticShooter instance;

    private TextAsset jsonFile;
    private JSONNode jsonData;
    private int spawnIndex = 0;
    private int pattern_to_spawn = 0;

    /// <summary>
    /// Positions inside each entry array, e.g. [2.5, "enemy", "L"]: time, type, direction.
    /// </summary>
    private const int _WAIT_TIME = 0;
    private const int _TYPE = 1;
    private const int _DIR = 2;

    /// <summary>
    /// Added to every entry's time, so an entry at 2.5 fires once songPosition reaches 2.8.
    /// </summary>
    private const float _SHOT_DELAY = 0.3f;

    public bool canAutomaticShoot = false;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (Overlord.Instance.currentLevel == 1)
        {
            // The tutorial level's file depends on the tutorial phase and its patterns start at
            // "0"; other levels start at "1".
            jsonFile = Resources.Load<TextAsset>("Levels/Automatic Shooter/patterns-1-" + Overlord.Instance.tutorialPhase);
            pattern_to_spawn = 0;
        }
        else
        {
            jsonFile = Resources.Load<TextAsset>("Levels/Automatic Shooter/patterns-" + Overlord.Instance.currentLevel);
            pattern_to_spawn = 1;
        }

        jsonData = JSON.Parse(jsonFile.text);
    }

    // Update is called once per frame
    void Update()
    {
        if (Game_C.Instance.canShoot && canAutomaticShoot)
        {
            CheckForNextShooting(pattern_to_spawn + "");
        }
            
    }

    /// <summary>
    /// Stops at the first entry not yet due and resumes there next frame; only a pattern read to
    /// its end, or an empty one, advances to the next.
    /// </summary>
    private void CheckForNextShooting(string id)
    {
        float currentTime = Game_C.Instance.songPosition;

        //Next Shooting
        for (int i = spawnIndex; i < jsonData[id].Count; i++)
        {
            if (currentTime < jsonData[id][i][_WAIT_TIME].AsFloat + _SHOT_DELAY)
            {
                return;
            }

            ShootInDirection(i, id);

            spawnIndex = i + 1;
        }

        GetNextPatternToSpawn();

        spawnIndex = 0;
    }

    private void ShootInDirection(int index, string patternID)
    {
        string type = jsonData[patternID][index][_TYPE].Value;

        // Other types are consumed without firing; the direction letter is case-insensitive.
        if (type == "enemy")
        {
            switch (jsonData[patternID][index][_DIR].Value.ToUpper())
            {
                case "L":
                    GetComponent<Model>().Shoot(Enums.Direction.Left);
                    break;

                case "U":
                    GetComponent<Model>().Shoot(Enums.Direction.Up);
                    break;

                case "R":
                    GetComponent<Model>().Shoot(Enums.Direction.Right);
                    break;

                case "D":
                    GetComponent<Model>().Shoot(Enums.Direction.Down);
                    break;
            }
        }

    }

    private void GetNextPatternToSpawn()
    {
        pattern_to_spawn += 1;
    }

    public static AutomaticShooter Instance
    {
        get { return instance; }
    }
}
