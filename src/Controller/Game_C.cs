using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;
using DG.Tweening;

namespace Controller {
	// This is the Screen Controller of the Game Screen
	public class Game_C : Screen_C {
		private static Game_C instance;						// This class is a singleton
		
		public Transform playerTransf;						// Reference to the player transform
		public PatternSpawner pattern_spawner;				// Reference the pattern spawner object
		public GameObject goLoadingHorizontal;				// Reference to the loading horizontal gameobject, used when selecting next level
		public GameObject goLoadingVertical;				// Reference to the loading vertical gameobject, used when selecting next level
		public GameObject goBlinkingLayer;					// Reference to the game object present in the game screen that flashes when loosing
		public GameObject goWalls;							// Reference to the gameobject that holds the walls on the game screen
		public AudioSource compAudio;						// Holds a reference to compAudio
		public AudioClip song;								// Holds the song of the corresponding level
		public AudioClip closedSFX;							// SFX played at the end of the match
		public float timer;									// Keeps track of the duration of the match
		public float audioTimer;							// Keeps track of the playing time of the audio
		public bool notifiedAboutAudio;						// Flag used to keep track if the players has been warned about audio settings
		public bool hasLost;								// Keeps track of the state of the match
		public bool hasWon;									// Keeps track if the player has won
		public bool hasRotatedCamera;						// Keeps track if camera needs to rotate
		public bool canCount;								// Keeps track if the timing should go on.
		public float songPosition;							// Keeps track of the position in the song's timeline
		public double dspsTimeSong;							// The initial time of play of the song.
		public float offsetTime;							// Used to synchronize song and color changes
		public float startTime;								// Time in seconds to start the song. (Used during tutorial)

		// End Stuff
		public GameObject goTopRect;						// Top rect of exit animation
		public GameObject goBottomRect;						// Bottom rect of exit animation
		public GameObject goTopMessage;						// Message on top of screen before ending
		public GameObject goBotMessage;						// Message on bottom of screen before ending
		public GameObject goLevelCleared;					// Message telling that the level was cleared
		private IEnumerator coroutineEndingTutorial;		// For cancelling if  the player loses

		//Spawning Stuff
		[HideInInspector] public int spawnRotation;			// 0: Normal rotation
															// 1: Rotate 90 degrees
															// 2: Rotate 180 degrees
															// 3: Rotate 270 degrees

		// Rotation Stuff
		[HideInInspector] public bool areWallsRotated;		// Flag to check whether the walls are rotated or not

		// Combo stuff
		public bool isCountingCombos;						// Flag to know if we are scoring combos (used during tutorial)
		[HideInInspector] public int currentStreak;			// Combos scored in a row
		[HideInInspector] public int biggestStreak;			// Biggest streak of the match

		// Sprites
		public Sprite sprCloseLeft;							// Used when closing left
		public Sprite sprCloseTop;							// Used when closing top
		public Sprite sprCloseRight;						// Used when closing right
		public Sprite sprCloseDown;							// Used when closing down

		public Text loadingYourSongs;						// Loading text when playing custom music

		// Settings
		[HideInInspector] public bool canShoot = true;			// Flag to check whether the player can shoot or not
		[HideInInspector] public bool hasJustShotLoseArrow;		// Flag to check whether the player is shooting an arrow that  lose when colliding

		public static Game_C Instance {
			get { return instance; }
		}

		private void Awake()
		{
			instance = this;
		}

		private void Start ()
		{
			// This is to log custom levels played
			if (Overlord.Instance.isCustomLevel && SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_USER_INT_CUSTOM_LEVELS_PLAYED, 1);	
				SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_PLAYED_CUSTOM_LEVEL);
			}
			Initialize ();							// Initialize the values of the screen
		}

		public void Initialize()
		{
			// Change the background color
			Background_C.Instance.Change_To_Any_Color ();

			// Disable default cursor
			Cursor.visible = false;

			// Play music
			PlayMusic ();													// Play the music of the corresponding song

			// Initialize values for the tutorial
			float timePhaseTwo = 0;
			float waitToStartPattern = 0;
			spawnRotation = 0;
			currentStreak = 0;
			biggestStreak = 0;
			isCountingCombos = true;
			// Level 1 runs the tutorial: each phase sets when it ends, its start offset in the
			// song, and whether combos count; only phase 3 counts combos.
			if (Overlord.Instance.currentLevel == 1)
			{
				if (Overlord.Instance.tutorialPhase == 1)
				{
					timePhaseTwo = 51.5f;
					isCountingCombos = false;
				}
				else if (Overlord.Instance.tutorialPhase == 2)
				{
					timePhaseTwo = 29f;
					waitToStartPattern = 1f;
					startTime = 22.38f;
					isCountingCombos = false;
				}
				else if (Overlord.Instance.tutorialPhase == 3)
				{
					waitToStartPattern = 0.2f;
					startTime = 51.05f;
				}

				//  Wait for the phase to end.
				coroutineEndingTutorial = WaitForEndingTutorial(timePhaseTwo);
				StartCoroutine(coroutineEndingTutorial);
			}
			else
			{
				Overlord.Instance.inTutorial = false;
				canCount = true;

				goWalls.GetComponent<Animator>().SetInteger("phase", 5);
			}

			compAudio.time = startTime;

			if (waitToStartPattern != 0)
			{
				StartCoroutine(WaitForSpawningPattern(waitToStartPattern));
			} else
			{
				StartSpawning();
			}


			// Hide loadings
			goLoadingHorizontal.SetActive (false);
			goLoadingVertical.SetActive (false);

			// Start timing
			hasLost = false;
			hasWon = false;
			hasRotatedCamera = false;
		}

		public void SetCoroutinesForEndingTutorial()
		{
			// Initialize values for the tutorial
			float phaseTimer = 0;
			if (Overlord.Instance.currentLevel == 1)
			{
				if (Overlord.Instance.tutorialPhase == 1)
				{
					phaseTimer = 51.5f;
				}
				else if (Overlord.Instance.tutorialPhase == 2)
				{
					phaseTimer = 29f;
				}
				
				//  Wait for the phase to end.
				coroutineEndingTutorial = WaitForEndingTutorial(phaseTimer);
				StartCoroutine(coroutineEndingTutorial);
			}
		}

		private void Update()
		{
			songPosition = compAudio.time;

			if (!hasLost && canCount)
			{
				// Check if level should keep counting, levels have different end conditions
				if (Overlord.Instance.currentLevel == 6 && !Overlord.Instance.isCustomLevel)
				{
					timer += Time.deltaTime;
				}
				else
				{
					// All levels except built-in level 6 end once 64.1 seconds have passed; level
					// 6 counts up with no limit.
					if (timer <= 64.1f)
					{
						timer += Time.deltaTime;
					}
					else if (!hasWon)
					{
						// The timer is clamped so it never shows more than 64.1. The hasWon check
						// makes the winning step run only once.
						timer = 64.1f;

						// The first time level 3 reaches the end it plays a false win and the
						// timer restarts at 4 seconds; the flag makes the real win happen on the
						// next pass.
						if (Overlord.Instance.currentLevel == 3 && !Overlord.Instance.hasCompletedThirdLevelFirstPhase && !Overlord.Instance.isCustomLevel)
						{
							Overlord.Instance.hasCompletedThirdLevelFirstPhase = true;
							StartCoroutine(ExecuteFalseWinning());
						}
						else
						{
							DeclareWinning();
						}
					}
				}
			}

			// Space toggles god mode in development builds.
			if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space))
			{
				Overlord.Instance.godMode = !Overlord.Instance.godMode;
			}
		}

		private IEnumerator ExecuteFalseWinning()
		{
			obj_player.StopPulsing();
			goWalls.GetComponent<WallPulsing>().StopPulsing();
			canCount = false;
			GUI_C.Instance.FadeTimer(0, 1);

			yield return new WaitForSeconds(1);
			timer = 4;
			GUI_C.Instance.FadeComboNumberLabel(0, 1);

			yield return new WaitForSeconds(1.5f);
			GUI_C.Instance.FadeTimer(1, 0.3f);
			GUI_C.Instance.FadeComboNumberLabel(1, 0.3f);
			canCount = true;
			obj_player.ResumePulsing();
			goWalls.GetComponent<WallPulsing>().ResumePulsing();
		}

		public void DeclareWinning()
		{
			// The streak still running at the win is counted, because ResetCombos only records it
			// when a streak breaks.
			if (currentStreak > biggestStreak)
			{
				biggestStreak = currentStreak;
			}

			GUI_C.Instance.StopShowingMessage();

			if (!Overlord.Instance.isCustomLevel)
			{
				if (SteamStatsAchievements.Instance != null)
				{
					switch (Overlord.Instance.currentLevel)
					{
						case 1:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_1);
							// The global player count for a level goes up only if the save does
							// not yet mark the level as completed, so it must be read before
							// SetLevelAsCompleted below.
							if(!SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(1))
							{
								SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_1, 1);
							}
							break;
						
						case 2:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_2);
							if(!SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(2))
							{
								SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_2, 1);
							}
							break;
						
						case 3:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_3);
							if(!SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(3))
							{
								SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_3, 1);
							}
							break;
						
						case 4:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_4);
							if(!SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(4))
							{
								SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_4, 1);
							}
							break;
						
						case 5:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_5);
							if(!SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(5))
							{
								SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_5, 1);
							}
							break;
					}
				}
			}
			else
			{
				if(SteamStatsAchievements.Instance != null)
				{
					SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_CUSTOM_LEVEL);
				}
			}

			hasWon = true;
			canShoot = false;
			pattern_spawner.canSpawn = false;

			//  Save data about how well the player played the level.
			int rankObtained = GUI_C.Instance.GetRankObtained(biggestStreak);
			int currentLevel = (Overlord.Instance.isCustomLevel) ? Overlord.Instance.currentCustomLevel : Overlord.Instance.currentLevel;
			// The saved time for a built-in level puts the level number in the first decimal, such
			// as 64.3 for level 3; custom levels always save 64.
			float niceTime = (Overlord.Instance.isCustomLevel) ? 64f : 64f + Overlord.Instance.currentLevel / 10f;
			Debug.Log("saving time for level " + Overlord.Instance.currentLevel + " as " + niceTime);
			SaveLoad.Instance.SetLevelAsCompleted(currentLevel, niceTime, rankObtained, Overlord.Instance.isCustomLevel);
			SaveLoad.Instance.Save();

			//  Award achievement if player got Rank A+ on every leve (and levels make sense -> default.cseq) hasn't been changed.
			if(rankObtained == 3 && SaveLoad.Instance.AreOriginalLevelsWithPerfectRank() && SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_PERFECT_SCORE_ALL_LEVELS);
			}

			obj_player.StopPulsing();
			goWalls.GetComponent<WallPulsing>().StopPulsing();

			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}

			// Wait a few seconds and start the outro
			StartCoroutine(WaitForEnding());
		}

		/// <summary>
		/// The steps run at 0.25 second intervals: four wall-closing frames, then the cleared
		/// message for 1 second, then the rank count, which later returns to the menu.
		/// </summary>
		private IEnumerator WaitForEnding()
		{
			// Set volume to max
			SFX_C.Instance.SetVolume(1);

			// Player fade
			obj_player.Fade(0);

			// Hide combo streak labels
			GUI_C.Instance.HideComboLabel();
			GUI_C.Instance.HideComboNumberLabel();
			GUI_C.Instance.FadeTimer(0, 0.3f);
			goWalls.GetComponent<Animator>().enabled = false;
			
			// Wall showing closed animation
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseLeft;
			SFX_C.Instance.Play_Shot_Sound();
			
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseTop;
			SFX_C.Instance.Play_Shot_Sound();
			
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseRight;
			SFX_C.Instance.Play_Shot_Sound();
			
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseDown;
			SFX_C.Instance.Play_Shot_Sound();
			
			// Show Results
			yield return new WaitForSeconds(0.25f);
			goLevelCleared.GetComponent<Text>().DOFade(1, 0.25f).SetEase(Ease.InQuad);
			
			yield return new WaitForSeconds(1f);
			goLevelCleared.GetComponent<Text>().DOFade(0, 0.25f).SetEase(Ease.InQuad);
			yield return new WaitForSeconds(0.25f);

			// Show rank achieved and streak
			StartCoroutine(GUI_C.Instance.ShowRankAndStreak());
		}

		public void ReturnToMenuScreen()
		{
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}

			goLoadingHorizontal.SetActive(true);

			if (Overlord.Instance.isCustomLevel)
			{
				SceneManager.LoadSceneAsync("Custom Levels Screen");
			}
			else
			{
				SceneManager.LoadSceneAsync("Menu Screen");
			}
		}

		public void SetAllMoversInactiveExceptFor(GameObject goMover)
		{
			MoverPooler.Instance.SetAllMoversToInactiveExceptFor(goMover.GetComponent<Mover.Model>());
		}

		public void GoToMenu()
		{
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}

			SceneManager.LoadSceneAsync("Menu Screen");
		}

		public void RetryLevel()
		{
			goLoadingHorizontal.SetActive(true);
			SFX_C.Instance.SetVolume(0);
			SceneManager.LoadSceneAsync("Game Screen");
		}

		public void RestartLevel()
		{
			Event_C.Instance.OnGameRestart();
			SFX_C.Instance.SetVolume(0);
		}

		public void RestartValues()
		{
			// During tutorial phases 1 and 2 counting stays off after a restart until
			// WaitForEndingTutorial turns it on.
			if (Overlord.Instance.currentLevel != 1 || Overlord.Instance.tutorialPhase == 3)
			{
				canCount = true;
			}

			hasLost = false;
			pattern_spawner.Initialize();
			pattern_spawner.ResetValues();
			timer = 0;
		}

		private void PlayMusic()
		{
			if (!Overlord.Instance.isCustomLevel)
			{
				// Play default music
				song = Resources.Load<AudioClip>("Music/Song" + Overlord.Instance.currentLevel);
				compAudio.clip = song;
				// Scheduling at the current DSP time stores the song's start on the audio clock
				// for use in syncing.
				dspsTimeSong = AudioSettings.dspTime;
				compAudio.PlayScheduled(dspsTimeSong);

				// Only level 6 loops its song, which fits its unlimited timer.
				if (Overlord.Instance.currentLevel == 6) {
					compAudio.loop = true;
				}
			}
			else
			{
				// Play user music
				StartCoroutine(WaitForLoadingCustomMusic());
			}
		}

		private IEnumerator WaitForLoadingCustomMusic()
		{
			// Loading 
			pattern_spawner.canSpawn = false;
			loadingYourSongs.enabled = true;

			// Load song file
			string songPath = Path.ChangeExtension(Overlord.Instance.customLevelPath, "mp3");

			// Set loading object
			WWW audioLoader = new WWW("file:///" + songPath);

			while (!audioLoader.isDone)
			{
				yield return null;
			}

			// On desktop the mp3 bytes are decoded through NAudio; other platforms use Unity's own
			// decoding.
			if (Overlord.Instance.isDesktop)
			{
				compAudio.clip = NAudioPlayer.FromMp3Data(audioLoader.bytes);
			}
			else
			{
				compAudio.clip = audioLoader.GetAudioClipCompressed(false);
			}

			dspsTimeSong = AudioSettings.dspTime;
			compAudio.PlayScheduled(dspsTimeSong);
			pattern_spawner.canSpawn = true;
			loadingYourSongs.enabled = false;
		}

		public void SlowDownMusic()
		{
			compAudio.DOKill();
			compAudio.DOPitch(0, 2).SetEase(Ease.OutSine);
		}

		public void AccelerateMusic()
		{
			compAudio.DOKill();
			compAudio.DOPitch(1, 0.75f).SetEase(Ease.InQuart);
		}

		public void RestartMusicPosition()
		{
			float time = 0;
			if (Overlord.Instance.currentLevel == 1)
			{
				if (Overlord.Instance.tutorialPhase == 2)
				{
					// Phase 3 restarts at 51.5 s, while Initialize uses a startTime of 51.05 s.
					time = 22.38f;
				}
				else if (Overlord.Instance.tutorialPhase == 3)
				{
					time = 51.5f;
				}
			}

			compAudio.time = time;
		}

		private IEnumerator WaitForEndingTutorial(float time) {
			// Wait for the tutorial phase to end.
			yield return new WaitForSeconds(time);

			Overlord.Instance.inTutorial = false;
			GUI_C.Instance.ShowResultLabels();
			GUI_C.Instance.ShowTimer();
			canCount = true;
		}

		private IEnumerator WaitForSpawningPattern(float delay)
		{
			// Wait before spawning the first pattern.
			yield return new WaitForSeconds(delay);

			StartSpawning();
		}

		private void StartSpawning()
		{
			// Spawn pattern
			pattern_spawner.Spawn_New_Pattern ();

			if (AutomaticShooter.Instance != null)
			{
				AutomaticShooter.Instance.canAutomaticShoot = true;
			}
		}

		public void CancelEndingTutorialCoroutine()
		{
			// This needs WaitForEndingTutorial to have been started, which happens only on level
			// 1.
			StopCoroutine (coroutineEndingTutorial);
		}

		public void IncreaseCombosBy1()
		{
			// While combos are not counted, as in tutorial phases 1 and 2, the streak never
			// changes and ranks stay at their minimum.
			if(isCountingCombos)
			{
				currentStreak++;
			}
		}

		public void ResetCombos()
		{
			if(isCountingCombos)
			{
				if(currentStreak > biggestStreak)
				{
					biggestStreak = currentStreak;
				}

				currentStreak = 0;
			}
		}

		public void IncreaseBadGuysDestroyed()
		{
			if(SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_TOTAL_BAD_GUYS, 1);
			}
		}

		public void IncreaseGoodGuysSaved()
		{
			if(SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_TOTAL_GOOD_GUYS, 1);	
			}
		}

		public void SaveBadGuysGoodGuysStatsToServer()
		{
			if(SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();	
			}
		}
	}
}
