/*
 * Drives the whole game end to end through the GameTest base. Each test boots a scene or starts a
 * level with Host, advances simulated time with Host.Wait, and presses keys with Keys or touches
 * with Host.Run. It then reads state through the game's singletons, named scene objects and Steam
 * stats. Waits and key times are tied to when each level's movers arrive. Debug keys act only
 * while Debug.isDebugBuild is true, so tests that clear it set it back. Space, as the debug-key
 * test shows, toggles god mode, which many tests use to survive a stretch of a level.
 */
using System;
using System.Globalization;
using System.IO;
using Controller;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job that the game does, each going through the scenes that the host builds.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// In the stub, GameObject.Find skips inactive objects, so this throws a
    /// NullReferenceException, rather than failing an assertion, when the named object is missing
    /// or inactive.
    /// </summary>
    private static Text TextOf(string name) => GameObject.Find(name).GetComponent<Text>();

    /// <summary>
    /// Looks the achievement up by the enum member's name and returns only the out flag, ignoring
    /// the call's own result.
    /// </summary>
    private static bool Achieved(AchievementID id)
    {
        SteamUserStats.GetAchievement(id.ToString(), out bool achieved);
        return achieved;
    }

    // Waits until the game has run that long, shooting each key at its time.
    private static void ShootAt(float now, params (float time, string key)[] shots)
    {
        // Each wait is the gap from the previous shot, so times must not decrease. ShootAt(0.1f,
        // (2.3f, "A"), (3.3f, "W")) waits 2.2 s, presses A, then waits 1.0 s and presses W. A
        // trailing entry with an empty key is used to bring the clock to that time.
        foreach (var shot in shots)
        {
            Host.Wait(shot.time - now);
            Keys(shot.key, 0);
            now = shot.time;
        }
    }

    [Fact]
    public void Start_ShowsSplashIntroAndTitle_AfterANewSave()
    {
        Host.Boot();
        Assert.Equal("Splash", Scene);
        Assert.True(File.Exists(SavePath));
        Assert.Equal(6, SaveLoad.Instance.gameData.levels.Count);
        Assert.True(SaveLoad.Instance.GetLevel(6, false).isEndless);
        Assert.True(Directory.Exists(CustomLevelFolder));
        Assert.Contains(Environment.UserName, Log);

        // One second into the splash the worded logo shows. At 2.5 s the intro has begun, with its
        // text still under half opacity, and one second later the text is fully opaque.
        Host.Wait(1);
        Assert.Equal("splash_icon_words", GameObject.Find("Logo").GetComponent<Image>().sprite.name);
        Host.Wait(1.5f);
        Assert.Equal("Intro Screen", Scene);
        Text intro = TextOf("Intro Text");
        Assert.True(intro.color.a < 0.5f);
        Host.Wait(1);
        Assert.Equal(1, intro.color.a);

        // With isDebugBuild false the P key must leave the save and the scene alone; with it true,
        // P deletes the save file and jumps to the title.
        Debug.isDebugBuild = false;
        Keys("P");
        Assert.True(File.Exists(SavePath));
        Assert.Equal("Intro Screen", Scene);
        Debug.isDebugBuild = true;
        Keys("P");
        Assert.False(File.Exists(SavePath));
        Assert.Equal("Title Screen", Scene);
        Assert.Equal("Press any key", TextOf("Label Desktop").text);
        Assert.Null(GameObject.Find("Mobile"));

        // The second pulse enlarges the label and shakes the camera.
        Host.Wait(0.55f);
        Assert.Equal(1.03f, GameObject.Find("Label Desktop").transform.localScale.x, 3);
        Vector3 camera = GameObject.Find("Main Camera").transform.localPosition;
        Assert.True(camera.x != 0 || camera.y != 0);
    }

    [Fact]
    public void Title_AnyKeyStartsTheTutorialWhileTheSaveAsksForIt_ElseTheMenu()
    {
        // A fresh save still asks for the tutorial, so any key starts level 1 in phase 1. The flag
        // is cleared and written with Save before rebooting, because the reboot reads the save
        // back from disk.
        Host.Boot("Title Screen");
        Keys("A");
        Assert.Equal("Game Screen", Scene);
        Assert.Equal(1, Overlord.Instance.currentLevel);
        Assert.Equal(1, Overlord.Instance.tutorialPhase);

        SaveLoad.Instance.gameData.needsTutorialAtBeginning = false;
        SaveLoad.Instance.Save();
        Host.Boot("Title Screen");
        Keys("A");
        Assert.Equal("Menu Screen", Scene);
    }

    [Fact]
    public void MenuBrowse_ShowsEachScreensNumberLockRecordPlayersAndPreview()
    {
        // The seeded records drive the screens visited below. Level 2 gets rank 3, shown as
        // rank_A+. Level 4 gets only a best time of 12.34, shown as "12.3". The uploaded 70.04
        // becomes the endless leaderboard line ending in 70.0.
        Host.Boot("Menu Screen");
        Host.Wait(0.1f);
        SaveLoad.Instance.SetLevelAsCompleted(1, 64.1f, 0, false);
        SaveLoad.Instance.SetLevelAsCompleted(2, 64.2f, 3, false);
        SaveLoad.Instance.SetLevelAsCompleted(3, 64.3f, 0, false);
        SaveLoad.Instance.SetBestTime(4, 12.34f);
        SteamLeaderboards.Instance.UploadScore(70.04f);
        Keys("R");
        Menu_C menu = Menu_C.Instance;
        Text stats = menu.statsLevel;

        // Each D moves one screen right from screen 0: screens 1 to 5 are the levels, 6 is
        // endless, 7 is custom levels and 8 is credits, where the right arrow disappears.
        Keys("D", 0.3f);
        Assert.Equal("spr_1", menu.goLevelLabelUnits.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("0 players", stats.text);
        Assert.Equal("Song1", menu.compAudioPreview.clip.name);
        Assert.True(menu.compAudioPreview.isPlaying);
        Keys("D", 0.3f);
        Assert.Equal("rank_A+", menu.goDone.GetComponent<SpriteRenderer>().sprite.name);
        Keys("D", 0.3f);
        Keys("D", 0.3f);
        Assert.Equal("12.3", menu.textTimer.text);
        Assert.True(menu.goUpArrow.activeSelf);
        // Screen 5 follows level 4, which has a best time but no completion, and shows goNope
        // without the up arrow.
        Keys("D", 0.3f);
        Assert.True(menu.goNope.activeSelf);
        Assert.False(menu.goUpArrow.activeSelf);
        Keys("D", 0.3f);
        Assert.True(menu.goEndless.activeSelf);
        Assert.False(menu.goUpArrow.activeSelf);
        Assert.Equal("1° - " + Environment.UserName + " - 70.0", stats.text);
        Keys("D", 0.3f);
        Assert.Equal("Custom levels", TextOf("Custom Label").text);
        Assert.Equal("0 custom levels played", stats.text);
        Keys("D", 0.3f);
        Assert.True(menu.goCredits.activeSelf);
        Assert.False(menu.goRightArrow.activeSelf);

        // A boot without Steam shows this fallback text in place of the player count.
        Host.Boot("Menu Screen", noSteam: true);
        Host.Wait(0.1f);
        Keys("D", 0.3f);
        Assert.Equal("Steam not Initialized", Menu_C.Instance.statsLevel.text);
    }

    [Fact]
    public void MenuChoose_TTurnsTheTutorialOff_ScreenSevenOpensCustomLevels()
    {
        Host.Boot("Menu Screen");
        Host.Wait(0.1f);
        // With the tutorial off, starting level 1 from screen 1 jumps straight to phase 3 with the
        // song already past 51.05 s.
        Keys("T");
        Assert.False(Overlord.Instance.showTutorial);
        Keys("D", 0.3f);
        Keys("W", 0.4f);
        Assert.Equal("Game Screen", Scene);
        Assert.Equal(3, Overlord.Instance.tutorialPhase);
        Assert.False(Overlord.Instance.inTutorial);
        Assert.True(Game_C.Instance.compAudio.time > 51.05f);

        Host.Boot("Menu Screen");
        Host.Wait(0.1f);
        for (int i = 0; i < 7; i++)
            Keys("D", 0.3f);
        Keys("W", 0.4f);
        Assert.Equal("Custom Levels Screen", Scene);
    }

    [Fact]
    public void PlayAndWin_ClosesTheWalls_CountsTheRank_SavesItAndTellsSteam()
    {
        // The shot times match level 2's arrivals, and seven hits in a row give x7, a streak that
        // RuleTests shows to be rank 3, later shown as A+.
        PlayLevel(2);
        ShootAt(0.1f, (2.3f, "A"), (3.3f, "W"), (4.3f, "D"), (5.3f, "S"), (7.3f, "A"), (9.3f, "W"), (10.3f, "S"), (10.4f, ""));
        Assert.Equal("x7", GUI_C.Instance.streakNumberLabel.text);

        // The win comes with the screen timer at 64.1. The walls close 1.6 s later, the rank
        // labels show 2.5 s after that, and the menu returns 2 s later.
        Host.Wait(53.9f);
        Assert.True(Game_C.Instance.hasWon);
        Assert.Equal("64.1", GUI_C.Instance.textScreenTimer.text);
        Host.Wait(1.6f);
        Assert.Equal("walls_closed_down", GameObject.Find("Walls").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, TextOf("Level Cleared").color.a);
        Host.Wait(2.5f);
        Assert.Equal("A+", TextOf("Rank Label").text);
        Assert.Equal("Perfect!", TextOf("Rank Adjective Label").text);

        // A single win writes completion and rank 3 to the save, unlocks the level's achievement
        // and makes both Steam global counts read 1.
        Assert.True(SaveLoad.Instance.GetCompletedStatusFromOriginalLevel(2));
        Assert.Equal(3, SaveLoad.Instance.GetRank(2, false));
        Assert.True(Achieved(AchievementID.ACH_COMPLETED_LEVEL_2));
        SteamUserStats.GetGlobalStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_2.ToString(), out long players);
        Assert.Equal(1, players);
        SteamUserStats.GetGlobalStat(StatID.ST_GLOBAL_INT_TOTAL_GOOD_GUYS.ToString(), out long saved);
        Assert.Equal(1, saved);

        Host.Wait(2);
        Assert.Equal("Menu Screen", Scene);
    }

    [Fact]
    public void Lose_ByShootingAFriendOrAnEnemyArriving_ThenRetryInPlaceOrLeave()
    {
        PlayLevel(2);
        // Space turns god mode on, so only the shot with D at 8.2 s, which hits a friend, can end
        // this run.
        Keys("Space", 0);
        ShootAt(0.1f, (8.2f, "D"));
        Host.Wait(0.05f);
        Game_C game = Game_C.Instance;
        Assert.True(game.hasLost);
        // A loss halves the time scale, and since this first run is the best so far, its timer
        // becomes the best time with the new-record text.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal("You shot a friend", TextOf("Reason").text);
        Assert.True(Event_C.Instance.textNewRecord.enabled);
        Assert.Equal(game.timer, SaveLoad.Instance.GetBestTime(2, false));

        Host.Wait(1.5f);
        Assert.True(Event_C.Instance.goArrows.activeSelf);
        // W on the arrows retries in place, keeping the same Game_C and restarting the song.
        Keys("W", 1);
        Assert.Same(game, Game_C.Instance);
        Assert.False(game.hasLost);
        Assert.False(Event_C.Instance.goArrows.activeSelf);
        Assert.True(game.compAudio.time < 1);

        // God mode is still on after the retry, so Space turns it off and an enemy arrives within
        // 2.5 s. That run is shorter, so the old best of 08.2 shows instead of a new record.
        Keys("Space", 2.5f);
        Assert.True(game.hasLost);
        Assert.Equal("An enemy reached you", TextOf("Reason").text);
        Assert.True(Event_C.Instance.textBestTimeAmount.enabled);
        Assert.Equal("08.2", Event_C.Instance.textBestTimeAmount.text);
        Host.Wait(1.5f);
        Keys("S", 0.5f);
        Assert.Equal("Menu Screen", Scene);
    }

    [Fact]
    public void Tutorial_ShowsPhaseMessages_RestartsAtTheCheckpoint_AndEndsForGood()
    {
        PlayLevel(1);
        Host.Wait(0.5f);
        Text message = GUI_C.Instance.messageLabel;
        Assert.Equal("Shoot the enemies before they reach you", message.text);
        Assert.False(GUI_C.Instance.textScreenTimer.enabled);

        // After 23 s of god mode the tutorial reaches phase 2. Turning god mode off loses within 2
        // s, and the retry resumes at the phase 2 checkpoint, about 22.38 s into the song, not at
        // the start.
        Keys("Space", 23);
        Assert.Equal(2, Overlord.Instance.tutorialPhase);
        Assert.Equal("Don't shoot your friends", message.text);
        Keys("Space", 2);
        Assert.True(Game_C.Instance.hasLost);
        Host.Wait(1.5f);
        Keys("W", 1);
        Assert.InRange(Game_C.Instance.compAudio.time, 22.38f, 23.5f);
        Assert.Equal(2, Overlord.Instance.tutorialPhase);

        // Another 29 s finishes the tutorial. Phase 3 shows the timer and best time, and the
        // cleared flag is already on disk, as Load proves.
        Keys("Space", 29);
        Assert.False(Overlord.Instance.inTutorial);
        Assert.Equal(3, Overlord.Instance.tutorialPhase);
        Assert.Equal("Now survive 64 seconds", message.text);
        Assert.True(GUI_C.Instance.textScreenTimer.enabled);
        Assert.True(GUI_C.Instance.goBestTime.activeSelf);
        Assert.True(SaveLoad.Instance.Load());
        Assert.False(SaveLoad.Instance.gameData.needsTutorialAtBeginning);
    }

    [Fact]
    public void LevelThree_FirstEndIsAFalseWinThatCountsOnFromFour()
    {
        PlayLevel(3);
        // Level 3 has not won at 64.2 s. 2.6 s later its timer reads between 4 and 5, and 61 s
        // more brings the real win.
        Keys("Space", 64.2f);
        Assert.False(Game_C.Instance.hasWon);
        Host.Wait(2.6f);
        Assert.InRange(Game_C.Instance.timer, 4, 5);
        Host.Wait(61);
        Assert.True(Game_C.Instance.hasWon);
    }

    [Fact]
    public void Endless_HasNoTimeLimit_LoopsItsPatterns_AndUploadsABetterRun()
    {
        PlayLevel(6);
        // The endless level never wins: after 72 s its song has looped back under 3 s.
        Keys("Space", 72);
        Assert.False(Game_C.Instance.hasWon);
        Assert.True(Game_C.Instance.compAudio.time < 3);
        Assert.Equal(1, MoversOnScene);

        // Turning god mode off loses within 3 s. The 72 s run earns the 64-second achievement,
        // becomes the best time and is uploaded.
        Keys("Space", 3);
        Assert.True(Game_C.Instance.hasLost);
        Assert.True(Achieved(AchievementID.ACH_ENDLESS_MODE_64_SECONDS));
        Assert.True(SaveLoad.Instance.GetBestTime(6, false) > 72);
        Assert.Contains("Success. Score uploaded 7", Log);
    }

    [Fact]
    public void TurnedWalls_TakeTwoKeysTogether_AndTurnBackForStraightMoversAndAfterALoss()
    {
        PlayLevel(3);
        // Six seconds into level 3 the walls turn. A and W 1/60 s apart act together and remove
        // the mover, and the walls turn back 5 s later.
        Keys("Space", 6);
        Assert.True(Game_C.Instance.areWallsRotated);
        Keys("A", 1 / 60f);
        Keys("W");
        Assert.Equal(0, MoversOnScene);
        Host.Wait(5);
        Assert.False(Game_C.Instance.areWallsRotated);

        // R reloads the level and the walls turn again after 6.1 s. Turning god mode off then
        // loses within a second, and the loss turns the walls back.
        Keys("R", 6.1f);
        Assert.True(Game_C.Instance.areWallsRotated);
        Keys("Space", 1);
        Assert.True(Game_C.Instance.hasLost);
        Assert.False(Game_C.Instance.areWallsRotated);
    }

    [Fact]
    public void CustomLevels_AreListed_PlayedWithTheirSong_AndSaved()
    {
        // A custom level is a song and a JSON file that share a base name; this JSON has a ranks
        // array and one entry under the key "1".
        Directory.CreateDirectory(CustomLevelFolder);
        string level = Path.Combine(CustomLevelFolder, "A level with a long name");
        File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "song.mp3"), level + ".mp3");
        File.WriteAllText(level + ".json", "{ \"ranks\": [0, 1, 2, 3], \"1\": [[1, \"enemy\", \"L\", 50]] }");

        Host.Boot("Menu Screen");
        Host.Wait(0.1f);
        for (int i = 0; i < 7; i++)
            Keys("D", 0.3f);
        Keys("W", 0.4f);
        CustomScreen custom = CustomScreen.Instance;
        // The list opens on a Tutorial entry; W on it logs an OpenURL.
        Assert.Equal("Tutorial", custom.levelName.text);
        Keys("W", 0.4f);
        Assert.Contains("OpenURL https://", Log);

        // The long file name is cut to its first 15 characters, "A level with a ".
        Keys("D", 0.3f);
        Assert.Equal("A level with a ", custom.levelName.text);
        Keys("W", 0.4f);
        Assert.Equal("Game Screen", Scene);
        Assert.InRange(Game_C.Instance.compAudio.clip.length, 2, 2.3f);
        SteamUserStats.GetStat(StatID.ST_USER_INT_CUSTOM_LEVELS_PLAYED.ToString(), out int played);
        Assert.Equal(1, played);

        // The lone entry ends the run within 2 s, and its time goes to custom best-time slot 1. S
        // returns to the list, which has no right arrow with one level, and a second S returns to
        // the menu.
        Host.Wait(2);
        Assert.True(Game_C.Instance.hasLost);
        Assert.InRange(SaveLoad.Instance.GetBestTime(1, true), 1, 2);
        Host.Wait(1.5f);
        Keys("S", 0.5f);
        Assert.Equal("Custom Levels Screen", Scene);
        Assert.False(CustomScreen.Instance.goRightArrow.activeSelf);
        Keys("S", 0.5f);
        Assert.Equal("Menu Screen", Scene);
    }

    [Fact]
    public void Saving_ReadsTheSaveBackAtTheNextStart_AndMakesADamagedOneAnew()
    {
        // A saved best time survives a reboot. A save overwritten with junk is replaced at the
        // next boot by a new one with zero times and six levels, which Load reads back.
        Host.Boot("Menu Screen");
        SaveLoad.Instance.SetBestTime(2, 30.5f);
        SaveLoad.Instance.Save();
        Host.Boot("Menu Screen");
        Assert.Equal(30.5f, SaveLoad.Instance.GetBestTime(2, false));

        File.WriteAllText(SavePath, "damaged");
        Host.Boot("Menu Screen");
        Assert.Equal(0, SaveLoad.Instance.GetBestTime(2, false));
        Assert.True(SaveLoad.Instance.Load());
        Assert.Equal(6, SaveLoad.Instance.gameData.levels.Count);
    }

    [Fact]
    public void Steam_MenuKeysAwardTheLevelAchievements_AndZeroResetsThem()
    {
        PlayLevel(2);
        ShootAt(0.1f, (2.3f, "A"), (2.4f, ""));
        // Stats are reset between the kill at 2.3 s and the one at 3.3 s, so the bad-guy count
        // reads 1.
        SteamStatsAchievements.Instance.ResetAchievementsAndStats();
        ShootAt(2.4f, (3.3f, "W"), (3.4f, ""));
        SteamUserStats.GetStat(StatID.ST_GLOBAL_INT_TOTAL_BAD_GUYS.ToString(), out int killed);
        Assert.Equal(1, killed);

        Host.Boot("Menu Screen");
        Host.Wait(0.1f);
        // Number keys award achievements only in a debug build. Alpha1 to Alpha5 unlock levels 1
        // to 5, and Alpha0 clears them both on Steam and in the local list.
        Debug.isDebugBuild = false;
        Keys("Alpha1");
        Assert.False(Achieved(AchievementID.ACH_COMPLETED_LEVEL_1));
        Debug.isDebugBuild = true;
        Keys("Alpha1 Alpha2 Alpha3 Alpha4 Alpha5");
        for (AchievementID id = AchievementID.ACH_COMPLETED_LEVEL_1; id <= AchievementID.ACH_COMPLETED_LEVEL_5; id++)
            Assert.True(Achieved(id));
        Assert.Contains("Achievement 'ACH_COMPLETED_LEVEL_5' unlocked!", Log);

        Keys("Alpha0");
        Assert.False(Achieved(AchievementID.ACH_COMPLETED_LEVEL_1));
        Assert.False(SteamStatsAchievements.Instance.GetAchievementFromID(AchievementID.ACH_COMPLETED_LEVEL_1).isAchieved);
    }

    [Fact]
    public void Languages_ChineseBySystemOrForced_AndTextPlacedForMobile()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The UI culture is set to zh-CN so the boot picks Chinese by system language. It is
        // restored in finally so later tests keep the old culture.
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Host.Boot("Credits Screen");
            Host.Wait(0.1f);
            Assert.Equal("感谢游玩！", TextOf("Credits Text").text);
            Assert.Equal("CalrodexBC", TextOf("Credits Text").font.name);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }

        Host.Boot("Title Screen");
        // Forcing the language on Overlord switches the title label to Chinese at size 32 within
        // 0.1 s, without a reboot.
        Overlord.Instance.forceLanguageGlobally = true;
        Overlord.Instance.languageToTest = SystemLanguage.Chinese;
        Host.Wait(0.1f);
        Assert.Equal("按任意键", TextOf("Label Desktop").text);
        Assert.Equal(32, TextOf("Label Desktop").fontSize);

        // On mobile the level-cleared text stays English at size 40, placed 150 units up.
        PlayLevel(2, mobile: true);
        Text cleared = Game_C.Instance.goLevelCleared.GetComponent<Text>();
        Assert.Equal("Level cleared", cleared.text);
        Assert.Equal(40, cleared.fontSize);
        Assert.Equal(150, cleared.transform.localPosition.y);
    }

    [Fact]
    public void DebugKeys_SpaceTogglesGodMode_RReloadsTheScene()
    {
        PlayLevel(2);
        Game_C game = Game_C.Instance;
        Debug.isDebugBuild = false;
        Keys("Space");
        Assert.False(Overlord.Instance.godMode);
        Debug.isDebugBuild = true;
        // With debug on, Space turns god mode on, so 2.6 s of level 2 pass without a loss.
        Keys("Space", 2.6f);
        Assert.True(Overlord.Instance.godMode);
        Assert.False(game.hasLost);
        Assert.Equal(0, MoversOnScene);

        Keys("Space");
        Assert.False(Overlord.Instance.godMode);
        Keys("R");
        Assert.Equal("Game Screen", Scene);
        Assert.NotSame(game, Game_C.Instance);
    }

    [Fact]
    public void Mobile_PadButtonsShootAndPulse_TwoWithinAFifthOfASecondShootDiagonally()
    {
        Host.Boot("Menu Screen", mobile: true);
        Host.Wait(0.1f);
        // The first touch moves the menu to screen 1 and enlarges the right pad button.
        Host.Run("touch 742 370");
        Host.Wait(0.05f);
        Assert.Equal(1, Menu_C.Instance.currentScreen);
        Assert.True(GameObject.Find("dpad Right").transform.localScale.x > 1);
        Assert.False(Vibration.HasVibrator());

        PlayLevel(3, mobile: true);
        Keys("Space", 6);
        // Two touches 0.1 s apart, inside the 0.2 s pairing window, shoot diagonally and clear
        // level 3's mover.
        Host.Run("touch 338 370");
        Host.Wait(0.1f);
        Host.Run("touch 540 539");
        Host.Wait(0.1f);
        Assert.Equal(0, MoversOnScene);
    }

    [Fact]
    public void Autoplay_ShootsTheLevelsEnemiesOnItsOwn()
    {
        // Autoplay alone builds a streak of 7 in level 2's first 11 s without losing.
        PlayLevel(2, autoplay: true);
        Host.Wait(11);
        Assert.False(Game_C.Instance.hasLost);
        Assert.Equal(7, Game_C.Instance.currentStreak);
    }

    [Fact]
    public void Credits_AnyKeyGoesBackToTheMenu()
    {
        Host.Boot("Credits Screen");
        Host.Wait(0.1f);
        Keys("A");
        Assert.Equal("Menu Screen", Scene);
    }

    [Fact]
    public void Rythm_RecordsTheTimesOfKeyPresses()
    {
        PlayLevel(2);
        // A is pressed, 0.5 s pass, then W; Rythm on the player logs both times, 0.5 s apart to
        // two decimals.
        Keys("A", 0.5f);
        Keys("W", 0);
        Host.Wait(0.1f);
        Rythm rythm = Player_C.Instance.GetComponent<Rythm>();
        Assert.Equal(2, rythm.inputTimes.Count);
        Assert.Equal(0.5f, rythm.inputTimes[1] - rythm.inputTimes[0], 2);
    }
}
