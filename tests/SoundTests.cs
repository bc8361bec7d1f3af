/*
 * Exercises SoundManager's pool of ten AudioSources: how fx, loops and music take sources in turn,
 * how clips are loaded and cached from Resources under SFX, and how StopAllFx and StopMusic fade
 * or stop what is playing. Sources are handed out in rotation, and a busy one is skipped with a
 * message. When all ten are busy, each of the play calls and GetSource return null. Output
 * captures console text so that the tests can check these messages.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundTests : GameTest
{
    static SoundManager Sound => SoundManager.Instance;

    /// <summary>What the action printed.</summary>
    internal static string Output(Action action)
    {
        // Redirects Console.Out to a buffer while the action runs, then puts back the previous
        // writer.
        StringWriter output = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(output);
        action();
        Console.SetOut(old);
        return output.ToString();
    }

    [Fact]
    public void TenPooledSourcesAreUsedInTurnSkippingBusyOnes()
    {
        AudioSource[] pool = Enumerable.Range(0, 10).Select(_ => Sound.PlayFx("click")).ToArray();
        Assert.Equal(10, pool.Distinct().Count());
        // The 0.6 s wait lets the short click clips finish, which frees all ten sources.
        Run("wait 0.6");
        AudioSource loop = Sound.PlayLoop("alarm");
        // The rotation wraps back to the first source, so the loop gets pool[0].
        Assert.Same(pool[0], loop);
        Run("wait 0.6");
        // The next nine plays reuse sources 1 to 9 in order, while source 0 stays busy with the
        // loop.
        Assert.Equal(pool.Skip(1), Enumerable.Range(0, 9).Select(_ => Sound.PlayFx("click")));
        Run("wait 0.6");
        AudioSource next = null;
        // The rotation reaches the looping source 0 again, skips it with a message and uses source
        // 1.
        Assert.Contains("Audio source in use, try next", Output(() => next = Sound.PlayFx("click")));
        Assert.Same(pool[1], next);
        // Eight more plays fill sources 2 to 9, so every source is busy.
        for (int i = 0; i < 8; i++)
        {
            Sound.PlayFx("click");
        }
        Assert.Contains("warning: Max audio sources reached", Output(() => next = Sound.GetSource()));
        Assert.Null(next);
        Assert.Null(Sound.PlayFx("click"));
        Assert.Null(Sound.PlayLoop("alarm"));
        Assert.Null(Sound.PlayMusic("music_heist_loop", 1, true));
    }

    [Fact]
    public void ClipsAreCachedButAMissingOneIsReportedAndNot()
    {
        AudioClip found = null;
        // A missing clip is reported and not cached, so a clip registered later is still found.
        Assert.Contains("error: late clip not found!", Output(() => found = Sound.PreLoad("late")));
        Assert.Null(found);
        AudioClip late = AudioClip.Create("late", 100, 1, 100, false);
        Resources.Register("SFX/late", late);
        Assert.Same(late, Sound.PreLoad("late"));
        // Once a clip is found it is cached, so registering a different clip under the same path
        // does not replace it.
        Resources.Register("SFX/late", AudioClip.Create("other", 100, 1, 100, false));
        Assert.Same(late, Sound.PreLoad("late"));
        Assert.Same(late, Sound.PlayFx("late").clip);
    }

    [Fact]
    public void StopAllFxFadesLoopsAndStopsOneShotsWhileMusicPlaysOn()
    {
        AudioSource music = Sound.PlayMusic("music_heist_loop", 1, true);
        AudioSource loop = Sound.PlayLoop("alarm");
        AudioSource shot = Sound.PlayFx("music_heist_intro");
        // StopAllFx stops one-shots at once, fades loops to silence over about a second, at
        // roughly half volume by 0.5 s, and leaves music at full volume.
        Sound.StopAllFx();
        Assert.False(shot.isPlaying);
        Run("wait 0.5");
        Assert.True(loop.isPlaying);
        Assert.InRange(loop.volume, 0.4f, 0.6f);
        Run("wait 0.6");
        Assert.False(loop.isPlaying);
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void ALoopFadesInFromSilenceAndIsAnFxEvenOnASourceThatPlayedMusic()
    {
        AudioSource music = Sound.PlayMusic("music_heist_loop", 1, true);
        // The stopped music source is free again. Nine clicks take the other sources and then
        // finish, so the rotation comes back to it and the loop reuses it, yet StopAllFx still
        // fades it like any fx.
        Sound.Stop(music);
        for (int i = 0; i < 9; i++)
        {
            Sound.PlayFx("click");
        }
        Run("wait 0.6");
        // Fades from near silence up to 0.8 over one second: between 0.4 and 0.6 halfway, and 0.8
        // at the end.
        AudioSource loop = Sound.PlayLoopWithFadeIn("alarm", 0.8f, 1f);
        Assert.Same(music, loop);
        Assert.True(loop.volume < 0.1f);
        Run("wait 0.5");
        Assert.InRange(loop.volume, 0.4f, 0.6f);
        Run("wait 0.5");
        Assert.Equal(0.8f, loop.volume);
        Sound.StopAllFx();
        Run("wait 1.1");
        Assert.False(loop.isPlaying);
    }

    [Fact]
    public void StopMusicFadesTheMusicOut()
    {
        AudioSource music = Sound.PlayMusic("music_heist_loop", 0.8f, true);
        AudioSource loop = Sound.PlayLoop("alarm");
        // StopMusic fades the music from 0.8 to about 0.4 by 0.4 s and has stopped it by 0.9 s,
        // while the alarm loop keeps playing.
        Sound.StopMusic();
        Run("wait 0.4");
        Assert.True(music.isPlaying);
        Assert.InRange(music.volume, 0.3f, 0.5f);
        Run("wait 0.5");
        Assert.False(music.isPlaying);
        Assert.True(loop.isPlaying);
    }
}
