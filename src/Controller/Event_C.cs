/*
 * Runs the lose and restart sequences of a round, and other code reaches it as a scene-wide
 * singleton through Instance. On_Game_Lost freezes play once per loss, records best times and
 * endless-mode scores, and slows time to half speed. It also plays the wall and rect animations
 * chosen by the killing direction and starts coroutines that slide the reason and time panels in.
 * OnGameRestart reverses this: it slides the panels out, sends back the rect group the loss
 * triggered, resets music and Game_C values, and shows the timer again after half a second.
 * hasRotatedCamera is set on loss and read on restart, and links the two sequences.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening.Core;

namespace Controller
{
	public class Event_C
	:
	MonoBehaviour
	{
		public GameObject goArrows;

		public GameObject goEscenario;
		public GameObject goWalls;
		public GameObject goVerticalRects;
		public GameObject goHorizontalRects;

		public GameObject goTutorialText;

		public GameObject goTimeInfo;
		
		public GameObject goResults;
        public GameObject goReason;
		public Text textNewRecord;
		public Text textBestTime;
		public Text textBestTimeAmount;

		/// <summary>
		/// Set in Awake, so Instance returns the last Event_C to wake.
		/// </summary>
		static Event_C instance;


		/// <summary>
		/// Blocks overlapping restarts; set in OnGameRestart and cleared only at the end of
		/// ExecuteGameRestart, half a second later.
		/// </summary>
		bool isRestarting;

        public Canvas canvas;
		// --------------------------------- *Awake()* --------------------------------------
		// ----------------------------------------------------------------------------------

		void Awake()
		{
			instance = this;

			// The time panel stays hidden until MoveInfo activates it after a loss.
			goTimeInfo.SetActive(false);

			goReason.GetComponent<Text>().enabled = false;

			isRestarting = false;
		}
        
        // --------------------------------- *On_Game_Lost()* --------------------------------------
		// -----------------------------------------------------------------------------------------

        public void On_Game_Lost(GameObject goMover, Enums.Direction dir, bool killedAGoodGuy = false)
		{
			// hasLost makes the whole sequence run once per round, so a second lethal hit in the
			// same round does nothing.
			if (Game_C.Instance.hasLost == false)
			{
				Game_C.Instance.hasLost = true;

				// Level 6 outside custom levels gets the 64-second achievement, and a leaderboard
				// upload when the run beats the stored best time.
				if (Overlord.Instance.currentLevel == 6 && !Overlord.Instance.isCustomLevel)
				{
					if (Game_C.Instance.timer >= 64f)
					{
						if (SteamStatsAchievements.Instance != null)
						{
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_ENDLESS_MODE_64_SECONDS);
						}
					}

					if (Game_C.Instance.timer > SaveLoad.Instance.GetBestTime(6, false))
					{
						SteamLeaderboards.Instance.UploadScore(Game_C.Instance.timer);
					}
				}

				GUI_C.Instance.HideComboLabel();
				GUI_C.Instance.HideComboNumberLabel();
				GUI_C.Instance.StopShowingMessage();

				Background_C.Instance.StopSplitBackground();

				GameObject.Find("Menu Label").GetComponent<Text>().enabled = true;


				if (Overlord.Instance.inTutorial == true)
				{
					Game_C.Instance.CancelEndingTutorialCoroutine();

					TutorialControl.Instance.CancelCoroutines();
				}

                if (Overlord.Instance.isDesktop)
                {
					goResults.transform.SetPositionY(320);
					goTimeInfo.transform.SetPositionY(100);
                }
                else
                {
					goReason.transform.SetLocalPositionXY(5, 705);
                }

				if (Game_C.Instance.areWallsRotated)
				{
					RotateWallsToNormal();
				}

				Game_C.Instance.areWallsRotated = false;

				int level = Overlord.Instance.isCustomLevel ? Overlord.Instance.currentCustomLevel : Overlord.Instance.currentLevel;

				// This comparison must come before SetBestTime below, because after the store the
				// timer would be compared with its own value and a new record could not be shown.
				if (Game_C.Instance.timer > SaveLoad.Instance.GetBestTime( level, Overlord.Instance.isCustomLevel ))
				{
					textBestTime.enabled = false;
					textBestTimeAmount.enabled = false;
					textNewRecord.enabled = true;
					textNewRecord.GetComponent<Animator>().speed = 1.5f;
				}
				else
				{
					textBestTime.enabled = true;
					textBestTimeAmount.enabled = true;
					textNewRecord.enabled = false;
				}

                SaveLoad.Instance.SetBestTime(level, Game_C.Instance.timer, Overlord.Instance.isCustomLevel);
				SaveLoad.Instance.Save();

				GUI_C.Instance.SetBestTimeToTimer(SaveLoad.Instance.GetBestTime(level, Overlord.Instance.isCustomLevel));

				Game_C.Instance.canShoot = false;

				Game_C.Instance.pattern_spawner.canSpawn = false;

				Game_C.Instance.goBlinkingLayer.SetActive(false);

				Game_C.Instance.SetAllMoversInactiveExceptFor(goMover);

				StartCoroutine(WaitForHideTimerTexts());
				
				// Half speed plays the death moment in slow motion until Wait_For_Normal_Time
				// restores it; WaitForSeconds counts scaled time, so its 0.1 s wait lasts about
				// 0.2 real seconds.
				Time.timeScale = 0.5f;

				Game_C.Instance.SlowDownMusic();
				
				StartCoroutine(Wait_For_Normal_Time(goMover));

				Game_C.Instance.pattern_spawner.Stop_Spawning();

				// Re-enables the arrows' colliders; goArrows itself is switched off on restart and
				// on again through Show_Arrows.
				foreach (var item in goArrows.GetComponentsInChildren<Collider2D>())
				{
					item.enabled = true;
				}

				GameObject goResultsScreen = GameObject.Find("Results");

				foreach (var itemAnim in goResultsScreen.GetComponentsInChildren<Animator>())
				{
					itemAnim.SetTrigger("active");
				}

				// Up and Right animate the horizontal rects; Down and Left animate the vertical
				// ones, which also turn to -90 degrees about z after the same 0.425 s delay
				// WaitForPlayerRotation uses. hasRotatedCamera records the choice for
				// ExecuteGameRestart.
				if (dir == Enums.Direction.Up || dir == Enums.Direction.Right)
				{
					foreach (var item in goHorizontalRects.GetComponentsInChildren<Animator>())
					{
						item.SetTrigger("active");
					}
					Game_C.Instance.hasRotatedCamera = false;
				}
				else
				{
					foreach (var item in goVerticalRects.GetComponentsInChildren<Animator>())
					{
						item.SetTrigger("active");
					}

					goVerticalRects.transform.DORotate(Vector3.back * 90.0f, 0.4f).SetDelay(0.425f);

					Game_C.Instance.hasRotatedCamera = true;
				}

				StartCoroutine(WaitForPlayerRotation(dir));
				
				goWalls.GetComponent<SpriteRenderer>().DOFade(0f, 0.3f).SetEase(Ease.InQuint);

				StartCoroutine(MoveInfo(killedAGoodGuy));
			}
		}

		public void RotateWallsToNormal ()
		{
			Game_C.Instance.goWalls.GetComponent<Animator>().SetTrigger("rotation_off");
			
			Game_C.Instance.areWallsRotated = false;

			GUI_C.Instance.RotateToNormal();
		}
		
		/// <summary>
		/// Entry point for restarting; calls made while a restart is still running are ignored.
		/// </summary>
		public void OnGameRestart()
		{
            if (isRestarting == false)
            {
			    isRestarting = true;

			    StartCoroutine(ExecuteGameRestart());
            }
		}
		/// <summary>
		/// Undoes On_Game_Lost: the reason label leaves to its off-screen height (450 on desktop,
		/// 705 otherwise), and the time panel drops 105 units before HideTimeInfo deactivates it.
		/// </summary>
		public IEnumerator ExecuteGameRestart()
		{
			float destination = Overlord.Instance.isDesktop ? 450 : 705;
			goReason.transform.DOLocalMoveY(destination, 0.3f, false).SetEase(Ease.InQuart);
			goTimeInfo.transform.DOBlendableMoveBy(new Vector3(0, -105, 0), 0.3f).SetEase(Ease.InQuart).OnComplete(HideTimeInfo);


			goArrows.SetActive(false);

			Game_C.Instance.hasJustShotLoseArrow = false;

			GameObject.Find("Menu Label").GetComponent<Animator>().SetTrigger("isBack");

			GameObject.Find("Menu Label").GetComponent<Text>().enabled = false;

			// Sends back only the rect group On_Game_Lost triggered; the vertical group snaps back
			// to zero rotation after 0.5 s.
			if (Game_C.Instance.hasRotatedCamera == true)
			{
				foreach (var item in goVerticalRects.GetComponentsInChildren<Animator>())
				{
					item.SetTrigger("isBack");
				}

				goVerticalRects.transform.DORotate(Vector3.zero, 0.0f).SetDelay(0.5f);
			}
			else
			{
				foreach (var item in goHorizontalRects.GetComponentsInChildren<Animator>())
				{
					item.SetTrigger("isBack");
				}
			}

			Game_C.Instance.RestartMusicPosition();

			Game_C.Instance.AccelerateMusic();

			TutorialControl.Instance.Initialize();

			goWalls.GetComponent<SpriteRenderer>().DOFade(1f, 0.3f).SetEase(Ease.OutQuint);

			Game_C.Instance.RestartValues();

			Game_C.Instance.SetCoroutinesForEndingTutorial();

			// After half a second, the streak label and timer reappear on every level except level
			// 1 before tutorial phase 3.
			yield return new WaitForSeconds(0.5f);
			if (Overlord.Instance.currentLevel != 1 || Overlord.Instance.tutorialPhase == 3 )
			{
				GUI_C.Instance.ShowStreakLabel();
				GUI_C.Instance.ShowTimer();
			}

			isRestarting = false;

		}

		void HideTimeInfo ()
		{
			goTimeInfo.SetActive(false);
		}

		/// <summary>
		/// Fills the reason label with the cause of death, then slides it and the time panel in
		/// from their off-screen spots after a 0.5 s delay. The panel is activated at 0.4 s, just
		/// before its tween starts.
		/// </summary>
		IEnumerator MoveInfo(bool killedAGoodGuy)
		{
			goReason.GetComponent<Text>().enabled = true;
			if (killedAGoodGuy)
			{
				goReason.GetComponent<Text>().text = Translations.GetTextByID("killed_good_guy");
				Debug.Log(killedAGoodGuy);
			}
			else
			{
				goReason.GetComponent<Text>().text = Translations.GetTextByID("bad_guy_killed_you");
			}

            float destination = Overlord.Instance.isDesktop ? 200 : 480;
            float timerDestination = Overlord.Instance.isDesktop ? 0 : 280;

            goReason.transform.DOLocalMoveY(destination, 0.3f, false).SetEase(Ease.OutQuart).SetDelay(0.5f);
			goTimeInfo.transform.DOLocalMoveY(timerDestination, 0.3f, false).SetEase(Ease.OutQuart).SetDelay(0.5f);

			yield return new WaitForSeconds(0.4f);

			goTimeInfo.SetActive(true);
		}

		IEnumerator WaitForHideTimerTexts ()
		{
			yield return new WaitForSeconds(0.4f);
			GUI_C.Instance.textScreenTimer.enabled = false;
			goTutorialText.GetComponent<Text>().DOFade(0f, 0.1f);
		}

		/// <summary>
		/// After the 0.425 s the rect animations wait, turns the player to -90 degrees about z over
		/// 0.2 s.
		/// </summary>
		IEnumerator WaitForPlayerRotation(Enums.Direction dir)
		{
			yield return new WaitForSeconds(0.425f);
			Vector3 newAngles = Vector3.zero;

			if (dir == Enums.Direction.Up || dir == Enums.Direction.Right)
			{
				newAngles.z = -90;
			}
			else
			{
				newAngles.z = -90;
			}

			Game_C.Instance.playerTransf.DORotate(newAngles, 0.2f);
		}

		/// <summary>
		/// Ends the slow motion, kills the mover that caused the loss if it still exists, allows
		/// shooting again and marks the player dead.
		/// </summary>
		IEnumerator Wait_For_Normal_Time (GameObject goMover)
		{
			yield return new WaitForSeconds(0.1f);
			Time.timeScale = 1f;
			if (goMover != null)
				goMover.GetComponent<Mover.Model> ().Get_Killed ();

			Game_C.Instance.canShoot = true;

			SFX_C.Instance.SetVolume(1f);

			Game_C.Instance.obj_player.SetAsDead();
		}


		// --------------------------------- *Show_Arrows()* ---------------------------------------
		// -----------------------------------------------------------------------------------------

		public void Show_Arrows()
		{
			goArrows.SetActive(true);
		}

		public static Event_C Instance
		{
			get
			{
				return instance;
			}
		}
	}
}
