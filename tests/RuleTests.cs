/*
 * Checks the rules the job tests rest on, each through the class that owns it: the save's records,
 * GUI_C's rank thresholds, shots in a running level, translation lookup, InputTracker's pairing
 * windows and NAudioPlayer's MP3 decoding. Every test but the last boots a scene first; the last
 * reads the test MP3 from disk.
 */
using System;
using System.IO;
using System.Linq;
using Arena;
using Controller;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, a group a part.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void SaveLoad_KeepsTheBestTimeAndTheHigherRank_AndKnowsWhatIsCompleted()
    {
        Host.Boot("Menu Screen");
        SaveLoad save = SaveLoad.Instance;

        // A lower best time never replaces a higher one, and completion keeps the higher rank
        // while its 64.2 s time still counts.
        save.SetBestTime(2, 30);
        save.SetBestTime(2, 20);
        Assert.Equal(30, save.GetBestTime(2, false));
        save.SetLevelAsCompleted(2, 64.2f, 2, false);
        save.SetLevelAsCompleted(2, 64, 1, false);
        Assert.Equal(2, save.GetRank(2, false));
        Assert.Equal(64.2f, save.GetBestTime(2, false));

        // An original level the save does not know counts as completed, a custom one not.
        Assert.True(save.GetCompletedStatusFromOriginalLevel(9));
        Assert.False(save.GetCompletedStatusFromCustomLevel(1));
        // Custom and original levels keep separate best-time slots under the same number.
        save.SetBestTime(1, 12, true);
        Assert.Equal(12, save.GetBestTime(1, true));
        Assert.Equal(0, save.GetBestTime(1, false));

        for (int level = 1; level <= 5; level++)
            save.SetLevelAsCompleted(level, 64, level == 3 ? 2 : 3, false);
        Assert.False(save.AreOriginalLevelsWithPerfectRank());
        save.SetLevelAsCompleted(3, 64, 3, false);
        Assert.True(save.AreOriginalLevelsWithPerfectRank());
    }

    [Fact]
    public void Ranks_ComeFromTheLongestStreak_AndAZeroThresholdIsOutOfReach()
    {
        PlayLevel(2);
        GUI_C gui = GUI_C.Instance;
        // Defaults map streaks 2, 4 and 7 to ranks 0, 1 and 3. With SetCombosForRanks(0, 3, 0,
        // 10), 9 gives rank 1 and 10 gives rank 3, skipping the zero thresholds.
        Assert.Equal(0, gui.GetRankObtained(2));
        Assert.Equal(1, gui.GetRankObtained(4));
        Assert.Equal(3, gui.GetRankObtained(7));

        gui.SetCombosForRanks(0, 3, 0, 10);
        Assert.Equal(1, gui.GetRankObtained(9));
        Assert.Equal(3, gui.GetRankObtained(10));
    }

    [Fact]
    public void Shots_KillTheEnemyOnThatSide_AndAMissBreaksTheStreak()
    {
        PlayLevel(2);
        Host.Wait(2.3f);
        Keys("A", 0);
        Host.Wait(1);
        Keys("W");
        Assert.Equal(2, Game_C.Instance.currentStreak);
        Assert.True(GUI_C.Instance.streakNumberLabel.enabled);

        // D misses, which zeroes the streak but keeps the biggest one at 2.
        Keys("D");
        Assert.Equal(0, Game_C.Instance.currentStreak);
        Assert.Equal(2, Game_C.Instance.biggestStreak);
        Assert.True(GUI_C.Instance.streakLabel.enabled);
        Assert.False(GUI_C.Instance.streakNumberLabel.enabled);
    }

    [Fact]
    public void Translations_FallBackToEnglish_AndAMissingIdReadsEmpty()
    {
        Host.Boot("Splash");
        Assert.Equal("Streak", Translations.GetTextByID("streak", SystemLanguage.French));
        Assert.Equal("连击", Translations.GetTextByID("streak", SystemLanguage.ChineseTraditional));
        Assert.Equal("", Translations.GetTextByID("no_such_text", SystemLanguage.English));
    }

    [Fact]
    public void InputTracker_PairsKeysOrButtonsOnlyWithinTheirWindow()
    {
        Host.Boot("Splash");
        // A then W on the next frame pairs within 0.05 s. By the ninth frame the W is too old, so
        // A alone does not pair.
        bool[] pairs = new[] { "A", "W", "", "", "", "", "", "", "A" }.Select(key =>
        {
            if (key != "")
                Host.Run("keys " + key);
            Host.Wait(Host.frameTime);
            return InputTracker.Has_Pressed_Both_Keys(KeyCode.A, KeyCode.W, 0.05f);
        }).ToArray();
        Assert.Equal(new[] { false, true, false, false, false, false, false, false, false }, pairs);

        InputTracker.RegisterButtonTapped("a");
        Host.Wait(0.1f);
        InputTracker.RegisterButtonTapped("w");
        Assert.True(InputTracker.HasPressedBothButtons("a", "w", 0.2f));
        Assert.False(InputTracker.HasPressedBothButtons("w", "d", 0.2f));
        // The d tap comes 0.3 s after w, outside the 0.2 s window.
        Host.Wait(0.3f);
        InputTracker.RegisterButtonTapped("d");
        Assert.False(InputTracker.HasPressedBothButtons("w", "d", 0.2f));
    }

    [Fact]
    public void NAudioPlayer_DecodesARealMp3IntoAClip()
    {
        byte[] mp3 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "song.mp3"));
        // The test song decodes to 8000 Hz mono lasting 2 to 2.3 s, with a peak sample between 0.3
        // and 0.6.
        AudioClip clip = NAudioPlayer.FromMp3Data(mp3);

        Assert.Equal(8000, clip.frequency);
        Assert.Equal(1, clip.channels);
        Assert.InRange(clip.length, 2, 2.3f);
        float[] samples = new float[clip.samples];
        clip.GetData(samples, 0);
        Assert.InRange(samples.Max(), 0.3f, 0.6f);
    }
}
