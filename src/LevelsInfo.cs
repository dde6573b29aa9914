/*
 * Works out which levels are unlocked from the save data and sets the wall sprites of the
 * level-select screens to match. Start reads the unlock flags through SaveLoad, so SaveLoad must
 * already be initialized. It then walks the screen objects named "Screen 1" upward. Each screen
 * gets an open wall or a blocked top-door wall, and the last screen gets the variant with a
 * blocked right door. Other scripts query the flags through the static Instance, which is set in
 * Awake.
 */
using UnityEngine;

public class LevelsInfo : MonoBehaviour {

  private static LevelsInfo instance;

  public bool level1Unlocked;
  public bool level2Unlocked;
  public bool level3Unlocked;
  public bool level4Unlocked;
  public bool level5Unlocked;
  [Header("Endless")]
  public bool level6Unlocked;
  [Header("Custom")]
  public bool level7Unlocked;
  [Header("Credits")]
  public bool level8Unlocked;

  public Sprite sprWallsTopDoorBlocked;
  public Sprite sprWallsTopRightDoorBlocked;
  public Sprite sprWallsRightDoorBlocked;
  public Sprite sprWallFree;

  void Awake(){
    instance = this;
  }

  void Start () {
    GetLevelUnlockStatus();
    int screensCount = GameObject.FindGameObjectsWithTag("Screen").Length;
    // i runs from 1 to count-1; for example, with 6 tagged screens it updates Screen 1 through
    // Screen 5 and treats Screen 5 as the last one.
    for (int i = 1; i < screensCount; i++){
      GameObject currScreen = GameObject.Find("Screen " + i);
      if (IsLevelUnlocked(i)){
        if (i != screensCount - 1){
          currScreen.transform.Find("Wall").GetComponent<SpriteRenderer>().sprite = sprWallFree;
        }
        else{
          currScreen.transform.Find("Wall").GetComponent<SpriteRenderer>().sprite = sprWallsRightDoorBlocked;
        }
      }
      else{
        if (i != screensCount - 1){
          currScreen.transform.Find("Wall").GetComponent<SpriteRenderer>().sprite = sprWallsTopDoorBlocked;
        }
        else{
          currScreen.transform.Find("Wall").GetComponent<SpriteRenderer>().sprite = sprWallsTopRightDoorBlocked;
        }
      }
    }
  }

  /// <summary>
  /// Each original level unlocks once the level before it is completed, and a missing save record
  /// counts as completed. Level 7 is always open and level 8 is always locked.
  /// </summary>
  void GetLevelUnlockStatus(){
    level1Unlocked = true;
    level2Unlocked = SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(1);
    level3Unlocked = SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(2);
    level4Unlocked = SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(3);
    level5Unlocked = SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(4);
    level6Unlocked = SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(5);

    level7Unlocked = true;
    level8Unlocked = false;
  }

  /// <summary>
  /// Any number outside 1 to 8 reports locked.
  /// </summary>
  public bool IsLevelUnlocked(int level){
    switch (level){
      case 1:
              return level1Unlocked;
      case 2:
              return level2Unlocked;
      case 3:
              return level3Unlocked;
      case 4:
              return level4Unlocked;
      case 5:
              return level5Unlocked;
      case 6:
              return level6Unlocked;
      case 7:
              return level7Unlocked;
      case 8:
              return level8Unlocked;
      default:
              return false;
    }
  }

  public static LevelsInfo Instance{
    get{ return instance; }
  }

}
