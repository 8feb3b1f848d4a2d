/*
 * Checks the AudioManager singleton: sounds become AudioSource components on the object named
 * Audio or on a given target, and are removed when their clip ends or is stopped. The tests also
 * cover mute flags, background music, moving the listener and handing clips back to the resource
 * pool. Assertions find components by object name, and several removals only show after a stepped
 * frame.
 */
using System.Linq;
using Audio;
using UnityEngine;
using Xunit;

public class AudioTests : EngineTest
{
    /// <summary>
    /// Gives every AudioSource on the named object; GameObject.Find returns null for an unknown
    /// name, so this call would then throw.
    /// </summary>
    private static AudioSource[] Sources(string name)
    {
        return GameObject.Find(name).GetComponents<AudioSource>();
    }

    [Fact]
    public void SoundsPlayEndAndStopWhileMusicAndTheListenerMove() => Fresh(() =>
    {
        AudioManager audio = AudioManager.Instance;
        audio.PlaySound("audio/sound_jump");
        GameObject target = new GameObject("Target");
        int loop = audio.PlaySound("audio/sound_loop", true, target);
        // Only the jump sound is on Audio, because the looping sound was placed on the target.
        Assert.Single(Sources("Audio"));
        // 0.6 s is 36 frames, by which time the jump clip has ended and its source is gone.
        Wait(0.6f);
        Assert.Empty(Sources("Audio"));
        audio.StopSound(loop);
        // A stopped sound's source disappears only after a frame is stepped.
        EngineHost.Step(STEP);
        Assert.Empty(Sources("Target"));
        audio.SetSoundEnable(false);
        audio.PlaySound("audio/sound_bomb");
        // A sound started while sounds are disabled begins muted, and enabling again unmutes
        // sources that already exist.
        Assert.True(Sources("Audio").Single().mute);
        audio.SetSoundEnable(true);
        Assert.False(Sources("Audio").Single().mute);
        audio.PlayBackgoundMusic("audio/music");
        audio.SetBackgroundMusicEnable(false);
        // The music source is the last AudioSource on Audio, after the sound sources.
        Assert.True(Sources("Audio").Last().mute);
        audio.StopBackgroundMusic();
        EngineHost.Step(STEP);
        Assert.Single(Sources("Audio"));
        audio.SetAudioListener(target);
        EngineHost.Step(STEP);
        // Setting the listener moves the AudioListener off Audio and onto the target.
        Assert.Empty(GameObject.Find("Audio").GetComponents<AudioListener>());
        Assert.Single(target.GetComponents<AudioListener>());
        int completed = 0;
        AudioPlayer player = new AudioPlayer(0, "audio/a", true, target);
        player.AddCompletedListener(p => completed++);
        player.Start();
        // Disposing before the clip ends, then destroying the target, must never fire the
        // completed listener, so completed stays 0.
        player.Dispose();
        GameObject.Destroy(target);
        EngineHost.Step(STEP);
        Assert.Equal(0, completed);
    });

    [Fact]
    public void IdsAreNewEachTimeMuteComesFirstAndOneBackgroundTrackPlays() => Fresh(() =>
    {
        AudioManager audio = AudioManager.Instance;
        // Ids start at 1, and music takes id 2, so the next sound gets 3: sounds and music share
        // one counter.
        Assert.Equal(1, audio.PlaySound("audio/a"));
        audio.PlayBackgoundMusic("audio/music1");
        audio.SetSoundEnable(false);
        Assert.Equal(3, audio.PlaySound("audio/b"));
        Assert.Contains("AudioSource plays b, muted", Log.ToString());
        audio.PlayBackgoundMusic("audio/music2");
        EngineHost.Step(STEP);
        // music1 is replaced by music2, and a is still present because no time has passed for it
        // to end.
        Assert.Equal(new[] { "a", "b", "music2" }, Sources("Audio").Select(s => s.clip.name));
    });

    [Fact]
    public void AnEndedSoundReleasesItsClipToThePool() => Fresh(() =>
    {
        AudioManager.Instance.PlaySound("audio/a");
        AudioClip clip = Resources.Load<AudioClip>("audio/a");
        Wait(0.6f);
        // NotSame shows the ended clip was handed back to the pool, which Clear then emptied.
        AudioResourcePool.Clear();
        Assert.NotSame(clip, Resources.Load<AudioClip>("audio/a"));
    });
}
