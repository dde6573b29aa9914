/*
 * Drives the in-game labels: the running timer, the streak counter, timed messages and the
 * end-of-level rank screen. Awake publishes the instance, and Start looks up the labels by scene
 * object name, so other scripts should reach those labels only after Start. Game_C feeds it the
 * timer and streak counts and drives it on wins. When ShowRankAndStreak finishes, it hands control
 * back through Game_C.ReturnToMenuScreen. Rank thresholds must be set through SetCombosForRanks
 * before GetRankObtained or ShowRankAndStreak run, since both index that array.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
	// GUI of the Game Screen
	public class GUI_C : MonoBehaviour
	{
		/// <summary>
		/// Static handle overwritten by each Awake, so it points at the most recently awakened
		/// instance.
		/// </summary>
		private static GUI_C instance;

		public GameObject goBestTime;
		public GameObject goCurrentTime;
		public GameObject goBestLabel;
		public GameObject goCurrentLabel;

		public Text textScreenTimer;						// Timer appearing during the match
		private Text textNowTimer;							// Timer on the screen after winning or losing
		private Text textBestTimer;							// Best Timer on the screen after winning or losing

		private GameObject go_indication;

		[HideInInspector]
		public Text streakLabel;							// CARAMBA! at the right of the aim
		[HideInInspector]
		public Text streakNumberLabel;						// x9 next to previous label

		// Results GUI
		private Text biggestStreakLabel;
		private Text biggestStreakNumberLabel;
		private Text rankLabel;
		private Text yourRankIsLabel;
		private Text rankAdjectiveLabel;
		private Tweener tweenPunchCombo;
		/// <summary>
		/// Streak thresholds indexed by rank, from 0 for C up to 3 for A+; filled only by
		/// SetCombosForRanks.
		/// </summary>
		private int[] combosForRanks;

		// Messages
		[HideInInspector]
		public Text messageLabel;							// Message shown on the screen
		private Tweener tweenMessageFadeIn;					// Used when the player wants to change the message quickly
		private Tweener tweenMessageFadeOut;				// Used when the player wants to change the message quickly

		public static GUI_C Instance
		{
			get { return instance; }
		}

		private void Awake()
		{
			instance = this;
			go_indication = null;
		}

		private void Start()
		{
			GetReferences();											// Get references to the gameobject
			HideResultLabels();											// Hide the results
		}

		public void SetCombosForRanks(int forRankC, int forRankB, int forRankA, int forRankAPlus)
		{
			// A zero for B, A or A+ is stored as 1000, so that rank is reached only by a streak of
			// 1000 or more; the C value is kept, but no method here reads it.
			combosForRanks = new int[4];
			combosForRanks[0] = forRankC;
			combosForRanks[1] = (forRankB == 0) ? 1000 : forRankB;
			combosForRanks[2] = (forRankA == 0) ? 1000 : forRankA;
			combosForRanks[3] = (forRankAPlus == 0) ? 1000 : forRankAPlus;
		}

		private void GetReferences()
		{
			// Timer
			textNowTimer = goCurrentTime.GetComponent<Text>();
			textBestTimer = goBestTime.GetComponent<Text>();

			// Bringing references to streak labels
			streakLabel = GameObject.Find("Streak Label").GetComponent<Text>();
			streakNumberLabel = GameObject.Find("Streak Number Label").GetComponent<Text>();
			biggestStreakLabel = GameObject.Find("Biggest Streak Label").GetComponent<Text>();
			biggestStreakNumberLabel = GameObject.Find("Biggest Streak Number Label").GetComponent<Text>();
			rankLabel = GameObject.Find("Rank Label").GetComponent<Text>();
			yourRankIsLabel = GameObject.Find("Your Rank Is Label").GetComponent<Text>();
			rankAdjectiveLabel = GameObject.Find("Rank Adjective Label").GetComponent<Text>();
			messageLabel = GameObject.Find("Message Label").GetComponent<Text>();

			// The number label stays hidden until UpdateCombo swaps it in for the streak word on
			// the first combo.
			streakNumberLabel.enabled = false;
			SetComboNumberPosition();

			// On level 1 the timers start hidden; Game_C's tutorial-ending coroutine brings them
			// back through ShowTimer. The streak word is shown only in tutorial phase 3, the one
			// phase where Game_C counts combos.
			if (Overlord.Instance.currentLevel == 1)
			{
				textScreenTimer.enabled = false;
				goCurrentTime.SetActive(false);
				goBestTime.SetActive(false);

				if (Overlord.Instance.tutorialPhase != 3)
				{
					streakLabel.enabled = false;
				}
			}
		}

		private void Update()
		{
			// Refreshes only while Game_C is counting, so the shown time freezes when counting
			// stops.
			if (Game_C.Instance.canCount)
			{
				Update_Timer();
			}
		}

		public void Update_Timer()
		{
			// Both the in-match and results timers show the same value, with two integer digits
			// and one decimal, e.g. 5.4 seconds reads "05.4".
			textScreenTimer.text = Game_C.Instance.timer.ToString("00.0");
			textNowTimer.text = Game_C.Instance.timer.ToString("00.0");
		}

		public void FadeTimer(float alpha, float time)
		{
			textScreenTimer.DOFade(alpha, time);
		}

		public void SetComboNumberPosition()
		{
			// Desktop and other layouts place the number at different heights; x of -220 matches
			// where RotateToNormal returns the streak labels.
			float posYDelta = (Overlord.Instance.isDesktop) ? -275 : 16;
			streakNumberLabel.transform.localPosition = new Vector3(-220f, posYDelta);
		}

		public void UpdateCombo()
		{
			// Killing the previous punch without completing it, then resetting scale to one, keeps
			// rapid hits from stacking their scale changes.
			if (tweenPunchCombo != null)
			{
				tweenPunchCombo.Kill(false);
				streakNumberLabel.transform.localScale = Vector3.one;
			}

			// On the first combo after the streak word was shown, the word is swapped for the
			// number.
			if(streakLabel.enabled)
			{
				streakLabel.enabled = false;
				streakNumberLabel.enabled = true;
			}

			streakNumberLabel.text = "x" + Game_C.Instance.currentStreak;
			tweenPunchCombo = streakNumberLabel.transform.DOPunchScale(Vector3.one * 0.9f, 0.2f, 1, 0.1f);
		}

		/// <summary>
		/// Checks from the highest threshold down, so the first match wins; e.g. thresholds 20, 50,
		/// 100 for B, A, A+ and 60 combos gives 2 (A). Anything below B's threshold returns 0 (C).
		/// </summary>
		public int GetRankObtained(int combos)
		{
			if (combos >= combosForRanks[3])
			{
				return 3;
			}
			else if (combos >= combosForRanks[2])
			{
				return 2;
			}
			else if (combos >= combosForRanks[1])
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}

		public void HideComboLabel()
		{
			streakLabel.enabled = false;
		}

		public void HideComboNumberLabel()
		{
			streakNumberLabel.enabled = false;
		}

		public void FadeComboNumberLabel(float to, float time)
		{
			streakNumberLabel.DOFade(to, time);
		}

		public void ShowComboLabel()
		{
			streakLabel.enabled = true;
		}

		public void ShowComboNumberLabel()
		{
			streakNumberLabel.enabled = true;
		}

		public IEnumerator ShowRankAndStreak()
		{
			// Integer division makes the interval zero for streaks under 200; a streak of 450
			// gives 2 × 0.0001 = 0.0002 seconds per step.
			float interval = (Game_C.Instance.biggestStreak / 200) * 0.0001f;

			int currentRank = 0;
			rankLabel.text = "C";
			biggestStreakLabel.enabled = true;
			yourRankIsLabel.enabled = true;
			SFX_C.Instance.Play_Shot_Sound();

			for (int i = 0; i <= Game_C.Instance.biggestStreak;)
			{
				// Rank rises at most one step per displayed value, and the currentRank != 3 check
				// keeps the index within the four thresholds.
				if(currentRank != 3 && i >= combosForRanks[currentRank + 1])
				{
					currentRank++;
					SFX_C.Instance.Play_Shot_Sound();
					biggestStreakNumberLabel.transform.DOPunchScale(Vector3.one * 1.05f, 0.15f, 1, 0.2f);

					switch(currentRank)
					{
						case 1:
							rankLabel.text = "B";
							break;

						case 2:
							rankLabel.text = "A";
							break;

						case 3:
							rankLabel.text = "A+";
							break;

						default:
							break;
					}
				}
				
				biggestStreakNumberLabel.text = "x" + i;
				yield return new WaitForSeconds(interval);

				// Streaks of 150 or more count up by two to shorten the animation.
				if (Game_C.Instance.biggestStreak < 150)
				{
					i ++;
				}
				else
				{
					i += 2;

					// When stepping by two overshoots an odd total by one, stepping back makes the
					// last value shown equal the streak: for 151 the count shows 150, then 152
					// becomes 151 and shows, then 153 ends the loop.
					if(i == Game_C.Instance.biggestStreak + 1)
					{
						i--;
					}
				}
			}

			// Wait for a sec and show goal rank
			yield return new WaitForSeconds(1f);
			SFX_C.Instance.Play_Shot_Sound();
			yourRankIsLabel.enabled = false;
			biggestStreakLabel.enabled = false;
			biggestStreakNumberLabel.enabled = false;
			// The message ID uses the final rank number, 0 to 3.
			rankAdjectiveLabel.text = Translations.GetTextByID("rank_message_" + currentRank);

			// Slide goal rank message a bit
			float offset = (Overlord.Instance.isDesktop) ? 20 : 35;
			rankAdjectiveLabel.transform.DOMoveY(rankAdjectiveLabel.transform.position.y + offset, 0.5f).SetEase(Ease.InOutCubic);
			rankLabel.transform.DOMoveY(rankLabel.transform.position.y - 10, 0.5f).SetEase(Ease.InOutCubic);

			// Wait 2 seconds and move to main menu
			yield return new WaitForSeconds(2f);
			// Hands control back to Game_C, which loads the next scene.
			Game_C.Instance.ReturnToMenuScreen();
		}

		public void HideResultLabels()
		{
			// Only level 1 hides the result labels at start; other levels leave them as placed in
			// the scene.
			if (Overlord.Instance.currentLevel == 1)
			{
				goBestTime.SetActive(false);
				goCurrentTime.SetActive(false);
				goBestLabel.SetActive(false);
				goCurrentLabel.SetActive(false);
			}
		}

		public void ShowResultLabels()
		{
			goBestTime.SetActive(true);
			goCurrentTime.SetActive(true);
			goBestLabel.SetActive(true);
			goCurrentLabel.SetActive(true);
		}

		public void ShowStreakLabel()
		{
			streakLabel.enabled = true;
			streakLabel.text = Translations.GetTextByID("streak");
		}

		public void ShowTimer()
		{
			textScreenTimer.enabled = true;
			textNowTimer.gameObject.SetActive(true);
			textBestTimer.gameObject.SetActive(true);
			goBestLabel.SetActive(true);
			goCurrentLabel.SetActive(true);
		}

		public void SetBestTimeToTimer(float bestTime)
		{
			// Uses the same "00.0" format as the running timer.
			textBestTimer.text = bestTime.ToString("00.0");
		}

		public void ScaleTimerTo(float newScale)
		{
			textScreenTimer.transform.localScale = Vector3.one * newScale;
		}

		public void MoveTimerTo(float x, float y)
		{
			textScreenTimer.transform.SetPositionXY(x, y);
		}

		public void RotateGUI()
		{
			// Centres the timer and both streak labels horizontally over 1.3 s; RotateToNormal
			// sends them back to x 245 and -220.
			textScreenTimer.transform.DOLocalMoveX(0, 1.3f).SetEase(Ease.InOutCubic);
			streakLabel.transform.DOLocalMoveX(0, 1.3f).SetEase(Ease.InOutCubic);
			streakNumberLabel.transform.DOLocalMoveX(0, 1.3f).SetEase(Ease.InOutCubic);
		}

		public void RotateToNormal()
		{
			textScreenTimer.transform.DOLocalMoveX(245, 1.3f).SetEase(Ease.InCubic);
			streakLabel.transform.DOLocalMoveX(-220, 1.3f).SetEase(Ease.InCubic);
			streakNumberLabel.transform.DOLocalMoveX(-220, 1.3f).SetEase(Ease.InCubic);
		}

		public void ShowMessage(string message, float time)
		{
			StopShowingMessage();
			// Fade-in and fade-out each take an eighth of the time; for 4 seconds the text fades
			// in over 0.5 s, stays, then fades out from 3.5 s to 4 s.
			float timeIn = time / 8;
			float timeOut = time / 8;
			tweenMessageFadeIn = messageLabel.DOFade(1, timeIn);
			messageLabel.text = message;
			tweenMessageFadeOut = messageLabel.DOFade(0, timeOut).SetDelay(time - timeOut);
		}

		public void StopShowingMessage()
		{
			// Killing the earlier tweens first keeps an old fade-out from hiding a new message,
			// and the instant fade to zero clears the label.
			tweenMessageFadeIn.Kill(false);
			tweenMessageFadeOut.Kill(false);
			messageLabel.DOFade(0, 0);
		}
	}
}
