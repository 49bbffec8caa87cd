/*
 * Exercises AudioManager by building its game object the way the editor would and then sending
 * Awake and OnLevelWasLoaded with SendMessage, always after Application.loadedLevel is set. The
 * constructor destroys any manager left over from an earlier test, and it sends console output and
 * errors into string writers so that Debug messages can be asserted on. Dispose restores the
 * console. Each test subscribes a local handler to the manager's static events and removes that
 * handler before it asserts. This keeps the handler from firing in later tests. Volume, pitch,
 * mute, scene switching and per-name playback are all checked through the AudioSource state that
 * the manager leaves behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The manager's instance and events are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AudioManagerTests : IDisposable
{
    /// <summary>
    /// Debug.Log writes to Console.Out, so its messages end up here; errors collects Debug.LogError
    /// through Console.Error.
    /// </summary>
    private readonly StringWriter log = new StringWriter();
    private readonly StringWriter errors = new StringWriter();
    /// <summary>
    /// Field initializers run before the constructor body, so these hold the real console writers
    /// from before the redirection below.
    /// </summary>
    private readonly TextWriter consoleOut = Console.Out;
    private readonly TextWriter consoleError = Console.Error;

    public AudioManagerTests()
    {
        // Each test starts from a destroyed old manager.
        for (var old = Object.FindObjectOfType<AudioManager>(); old; old = Object.FindObjectOfType<AudioManager>())
        {
            // Destroying the game object removes it from GameObject.all and also destroys the
            // child source objects parented to it. The next lookup therefore skips it, and
            // FindObjectOfType<AudioSource> sees only the current test's sources. When no manager
            // is left, the lookup gives null, which converts to false and ends the loop.
            Object.Destroy(old.gameObject);
        }
        // From here until Dispose, every log line and error lands in these writers, where the
        // tests search them with Contains.
        Console.SetOut(log);
        Console.SetError(errors);
    }

    public void Dispose()
    {
        // xUnit disposes each test's instance when the test ends, so output written after this
        // point reaches the real console again.
        Console.SetOut(consoleOut);
        Console.SetError(consoleError);
    }

    private static Audio Entry(string name, AudioOptions options, params int[] scenes)
    {
        // The params scenes become the entry's scene list. For example, Entry("Shared", options,
        // 1, 2) gives {1, 2}, and passing no scenes gives an empty list.
        return new Audio(name, AudioClip.Create(name, 44100, 1, 44100, false), new List<int>(scenes), options);
    }

    // Builds the scene as the editor would and sends Awake as the engine does.
    private static AudioManager StartScene(int scene, Audio[] sfx, Audio[] bgm)
    {
        // Set before Awake, because the entries Awake activates follow the loaded scene, as
        // BGM-Jump shows in the first test.
        Application.loadedLevel = scene;
        var manager = new GameObject("AudioManager").AddComponent<AudioManager>();
        // The lists are filled before Awake is sent, as serialized inspector lists would be.
        manager.sfxList.AddRange(sfx);
        manager.bgmList.AddRange(bgm);
        // SendMessage finds Awake even when it is private and rethrows its exceptions unwrapped. A
        // failure inside Awake therefore surfaces as itself.
        manager.gameObject.SendMessage("Awake");
        // This can be a manager that destroyed itself during Awake. Such a manager compares equal
        // to null but is not a null reference.
        return manager;
    }

    private static void LoadScene(AudioManager manager, int scene)
    {
        Application.loadedLevel = scene;
        // SendMessage passes the scene index only because OnLevelWasLoaded takes a parameter.
        manager.gameObject.SendMessage("OnLevelWasLoaded", scene);
    }

    [Fact]
    public void Awake_makes_the_first_manager_the_instance_with_one_inactive_child_source_per_entry()
    {
        var created = 0;
        // Subscribed before StartScene, because the event is raised during Awake.
        AudioManager.OnAudioManagerInstanceCreatedAction count = () => created++;
        AudioManager.onAudioManagerInstanceCreated += count;
        // Its options read volume 0.5, loop on, play on awake off, pitch 1.5 and priority 64. Its
        // only scene is 2, so it stays inactive while scene 1 is loaded.
        var jump = Entry("Jump", new AudioOptions(0.5f, true, false, 1.5f, 64), 2);
        // The same name in both lists gives two separate sources, SFX-Jump and BGM-Jump.
        var manager = StartScene(1, new[] { jump }, new[] { Entry("Jump", new AudioOptions(), 1) });
        // Removed at once, because the static event would otherwise keep calling this test's
        // counter in later tests.
        AudioManager.onAudioManagerInstanceCreated -= count;

        Assert.Same(manager, AudioManager.instance);
        Assert.Equal(1, created);
        Assert.Contains("Audio manager instance created.", log.ToString());
        var sfx = manager.GetSfx("Jump");
        Assert.Equal("SFX-Jump", sfx.gameObject.name);
        Assert.Same(manager.transform, sfx.transform.parent);
        Assert.False(sfx.gameObject.activeSelf);
        Assert.Same(jump.clip, sfx.clip);
        Assert.Equal((0.5f, 1.5f, true, false, 64), (sfx.volume, sfx.pitch, sfx.loop, sfx.playOnAwake, sfx.priority));
        // The loaded scene's entry is activated and, being play on awake, played.
        var bgm = manager.GetBgm("Jump");
        Assert.Equal("BGM-Jump", bgm.gameObject.name);
        Assert.True(bgm.gameObject.activeSelf && bgm.isPlaying);
    }

    [Fact]
    public void A_second_manager_destroys_itself_and_creates_no_source()
    {
        var first = StartScene(1, new Audio[0], new Audio[0]);
        // This manager's Awake sees the first instance, logs the error and destroys itself before
        // it makes a source for Hit.
        var second = StartScene(1, new[] { Entry("Hit", new AudioOptions(), 1) }, new Audio[0]);

        // This test uses == rather than Assert.Null, because only the overloaded operator treats a
        // destroyed object as null.
        Assert.True(second == null);
        Assert.Same(first, AudioManager.instance);
        Assert.Contains("There is already another instance of audio manager.", errors.ToString());
        // The first manager had no entries and the constructor cleared earlier sources, so any
        // source found here would have come from the second manager.
        Assert.Null(Object.FindObjectOfType<AudioSource>());
    }

    [Fact]
    public void The_instance_is_found_before_Awake()
    {
        var created = 0;
        AudioManager.OnAudioManagerInstanceCreatedAction count = () => created++;
        AudioManager.onAudioManagerInstanceCreated += count;
        var manager = new GameObject("AudioManager").AddComponent<AudioManager>();

        // Reading instance returns the manager even though Awake has not been sent yet.
        Assert.Same(manager, AudioManager.instance);
        // Its own Awake, after that early lookup, still announces the instance.
        manager.gameObject.SendMessage("Awake");
        AudioManager.onAudioManagerInstanceCreated -= count;
        // Across the early lookup and Awake together, the creation event is raised exactly once.
        Assert.Equal(1, created);
        Assert.Contains("Audio manager instance created.", log.ToString());
    }

    [Fact]
    public void A_scene_change_stops_single_scene_entries_pauses_shared_ones_and_plays_the_new_scene()
    {
        var options = new AudioOptions();
        var manager = StartScene(1, new[] { Entry("Single", options, 1), Entry("Shared", options, 1, 2), Entry("Next", options, 2) },
            new[] { Entry("Theme", options, 1) });
        // A stopped AudioSource resets time to 0, while a paused one keeps it, so these times
        // reveal which of the two happened.
        manager.GetSfx("Single").time = 2;
        manager.GetSfx("Shared").time = 3;

        LoadScene(manager, 2);

        var single = manager.GetSfx("Single");
        Assert.False(single.gameObject.activeSelf || single.isPlaying);
        // A time of 0 shows that Single was stopped, not paused, on leaving scene 1.
        Assert.Equal(0, single.time);
        // Paused on leaving scene 1 and played again in scene 2: it goes on from where it was.
        Assert.True(manager.SfxIsPlaying("Shared") && manager.GetSfx("Shared").gameObject.activeSelf);
        Assert.Equal(3, manager.GetSfxActualTime("Shared"));
        Assert.True(manager.SfxIsPlaying("Next") && manager.GetSfx("Next").gameObject.activeSelf);

        // Scene 3 uses none of the entries. Shared, which belongs to scenes 1 and 2, is paused but
        // left active rather than stopped.
        LoadScene(manager, 3);
        Assert.False(manager.SfxIsPlaying("Shared"));
        Assert.True(manager.GetSfx("Shared").gameObject.activeSelf);

        // The same by hand, on the bgm side.
        manager.DesactivateSceneBgms(1);
        // Deactivating the scene's BGMs hides Theme as well as silencing it.
        Assert.False(manager.BgmIsPlaying("Theme") || manager.GetBgm("Theme").gameObject.activeSelf);
        manager.ActivateSceneBgms(1);
        Assert.True(manager.BgmIsPlaying("Theme") && manager.GetBgm("Theme").gameObject.activeSelf);
    }

    [Fact]
    public void An_entry_with_no_scenes_plays_in_every_scene_without_being_rewound()
    {
        // The entry has no scenes, and default options mean play on awake, so it plays from scene
        // 1 on.
        var manager = StartScene(1, new[] { Entry("Click", new AudioOptions()) }, new Audio[0]);
        Assert.True(manager.GetSfx("Click").gameObject.activeSelf && manager.SfxIsPlaying("Click"));
        manager.GetSfx("Click").time = 4;

        LoadScene(manager, 2);

        Assert.True(manager.GetSfx("Click").gameObject.activeSelf && manager.SfxIsPlaying("Click"));
        // A playing AudioSource restarts at 0 when it is played again. A time still at 4 shows the
        // scene change neither stopped nor replayed it.
        Assert.Equal(4, manager.GetSfxActualTime("Click"));
    }

    [Fact]
    public void ActivateAllAudios_and_DeactivateAllAudios()
    {
        // Once is not play on awake and belongs only to scene 5, so it starts inactive and silent.
        var manager = StartScene(1, new[] { Entry("Loop", new AudioOptions()) },
            new[] { Entry("Once", new AudioOptions(1, false, false), 5) });

        manager.ActivateAllAudios();
        Assert.True(manager.GetSfx("Loop").gameObject.activeSelf && manager.SfxIsPlaying("Loop"));
        Assert.True(manager.GetBgm("Once").gameObject.activeSelf);
        // Activation alone does not play an entry that is not play on awake.
        Assert.False(manager.BgmIsPlaying("Once"));

        // It is played first so that the deactivation below has a playing, active BGM to stop.
        manager.PlayBgm("Once");
        manager.DeactivateAllAudios();
        // A play on awake entry is paused and stays active; any other is stopped and hidden.
        Assert.True(manager.GetSfx("Loop").gameObject.activeSelf);
        Assert.False(manager.SfxIsPlaying("Loop"));
        Assert.False(manager.BgmIsPlaying("Once") || manager.GetBgm("Once").gameObject.activeSelf);
    }

    [Fact]
    public void Master_mute_mutes_every_source_and_raises_its_events()
    {
        var manager = StartScene(1, new[] { Entry("Hit", new AudioOptions(), 1) }, new[] { Entry("Theme", new AudioOptions(), 1) });
        var events = new List<string>();
        AudioManager.OnAudioManagerMutedAction muted = () => events.Add("muted");
        AudioManager.OnAudioManagerUnmutedAction unmuted = () => events.Add("unmuted");
        AudioManager.onAudioManagerMuted += muted;
        AudioManager.onAudioManagerUnmuted += unmuted;

        manager.muted = true;
        // This is read before unmuting, because the assertions run only after the handlers are
        // removed.
        var mutedSources = manager.GetSfx("Hit").mute && manager.GetBgm("Theme").mute;
        manager.muted = false;
        AudioManager.onAudioManagerMuted -= muted;
        AudioManager.onAudioManagerUnmuted -= unmuted;

        Assert.True(mutedSources);
        Assert.False(manager.GetSfx("Hit").mute || manager.GetBgm("Theme").mute);
        // Each setter raises its own event exactly once, so the order matches the order of the two
        // assignments.
        Assert.Equal(new[] { "muted", "unmuted" }, events);
    }

    [Fact]
    public void Master_volume_and_pitch_scale_every_source_by_its_configured_value()
    {
        var manager = StartScene(1, new[] { Entry("Hit", new AudioOptions(0.5f, false, true, 1.5f), 1) },
            new[] { Entry("Theme", new AudioOptions(), 1) });
        var events = new List<(float, float)>();
        AudioManager.OnAudioManagerVolumeChangedAction volumeChanged = (newVolume, lastVolume) => events.Add((newVolume, lastVolume));
        AudioManager.OnAudioManagerPitchChangeAction pitchChanged = (newPitch, lastPitch) => events.Add((newPitch, lastPitch));
        AudioManager.onAudioManagerVolumeChanged += volumeChanged;
        AudioManager.onAudioManagerPitchChanged += pitchChanged;

        manager.volume = 0.8f;
        manager.pitch = 2;
        AudioManager.onAudioManagerVolumeChanged -= volumeChanged;
        AudioManager.onAudioManagerPitchChanged -= pitchChanged;

        // The configured 0.5 times the master 0.8 gives 0.4. The precision of 5 places absorbs
        // float rounding.
        Assert.Equal(0.4f, manager.GetSfx("Hit").volume, 5);
        Assert.Equal(0.8f, manager.GetBgm("Theme").volume, 5);
        // The configured pitch 1.5 times the master 2 gives 3, while Theme's default 1 gives 2.
        Assert.Equal(3, manager.GetSfx("Hit").pitch, 5);
        Assert.Equal(2, manager.GetBgm("Theme").pitch, 5);
        // Each event carries the new value and then the last one. The last value of 1 shows that
        // master volume and pitch start at 1.
        Assert.Equal(new[] { (0.8f, 1f), (2f, 1f) }, events);
    }

    [Fact]
    public void Sfx_volume_and_pitch_act_on_the_sfx_sources_alone()
    {
        var manager = StartScene(1, new[] { Entry("Hit", new AudioOptions(0.5f), 1) }, new[] { Entry("Theme", new AudioOptions(), 1) });
        var events = new List<(float, float)>();
        AudioManager.OnSfxVolumeChangedAction volumeChanged = (newVolume, lastVolume) => events.Add((newVolume, lastVolume));
        AudioManager.OnSfxPitchChangeAction pitchChanged = (newPitch, lastPitch) => events.Add((newPitch, lastPitch));
        AudioManager.onSfxVolumeChanged += volumeChanged;
        AudioManager.onSfxPitchChanged += pitchChanged;

        manager.sfxVolume = 0.5f;
        manager.sfxPitch = 2;
        AudioManager.onSfxVolumeChanged -= volumeChanged;
        AudioManager.onSfxPitchChanged -= pitchChanged;

        // The configured 0.5 times the SFX volume 0.5 gives 0.25. The pitch is 1 times 2.
        Assert.Equal((0.25f, 2f), (manager.GetSfx("Hit").volume, manager.GetSfx("Hit").pitch));
        // Theme keeps its configured 1 and 1, because SFX settings never reach BGM sources.
        Assert.Equal((1f, 1f), (manager.GetBgm("Theme").volume, manager.GetBgm("Theme").pitch));
        Assert.Equal(new[] { (0.5f, 1f), (2f, 1f) }, events);
    }

    [Fact]
    public void Bgm_volume_and_pitch_act_on_the_bgm_sources_alone()
    {
        var manager = StartScene(1, new[] { Entry("Hit", new AudioOptions(), 1) }, new[] { Entry("Theme", new AudioOptions(0.5f), 1) });
        var events = new List<(float, float)>();
        AudioManager.OnBgmVolumeChangedAction volumeChanged = (newVolume, lastVolume) => events.Add((newVolume, lastVolume));
        AudioManager.OnBgmPitchChangedAction pitchChanged = (newPitch, lastPitch) => events.Add((newPitch, lastPitch));
        AudioManager.onBgmVolumeChanged += volumeChanged;
        AudioManager.onBgmPitchChanged += pitchChanged;

        manager.bgmVolume = 0.5f;
        manager.bgmPitch = 2;
        AudioManager.onBgmVolumeChanged -= volumeChanged;
        AudioManager.onBgmPitchChanged -= pitchChanged;

        // This mirrors the SFX case: 0.5 times 0.5 gives 0.25 for Theme, and Hit is left alone.
        Assert.Equal((0.25f, 2f), (manager.GetBgm("Theme").volume, manager.GetBgm("Theme").pitch));
        Assert.Equal((1f, 1f), (manager.GetSfx("Hit").volume, manager.GetSfx("Hit").pitch));
        Assert.Equal(new[] { (0.5f, 1f), (2f, 1f) }, events);
    }

    [Fact]
    public void Group_mute_mutes_its_own_sources_alone_and_raises_its_events()
    {
        var manager = StartScene(1, new[] { Entry("Hit", new AudioOptions(), 1) }, new[] { Entry("Theme", new AudioOptions(), 1) });
        var events = new List<string>();
        AudioManager.OnSfxMutedAction sfxMuted = () => events.Add("sfx muted");
        AudioManager.OnBgmUnmutedAction bgmUnmuted = () => events.Add("bgm unmuted");
        AudioManager.onSfxMuted += sfxMuted;
        AudioManager.onBgmUnmuted += bgmUnmuted;

        manager.sfxIsMuted = true;
        var sfxAlone = manager.GetSfx("Hit").mute && !manager.GetBgm("Theme").mute;
        manager.sfxIsMuted = false;
        var sfxUnmuted = !manager.GetSfx("Hit").mute;
        // This goes through the static instance, which is the same object as manager.
        AudioManager.instance.bgmIsMuted = true;
        var bgmAlone = manager.GetBgm("Theme").mute && !manager.GetSfx("Hit").mute;
        manager.bgmIsMuted = false;
        AudioManager.onSfxMuted -= sfxMuted;
        AudioManager.onBgmUnmuted -= bgmUnmuted;

        Assert.True(sfxAlone);
        Assert.True(sfxUnmuted);
        Assert.True(bgmAlone);
        Assert.False(manager.GetBgm("Theme").mute);
        // Only the two subscribed events are recorded. The SFX unmute and BGM mute are not
        // listened to here.
        Assert.Equal(new[] { "sfx muted", "bgm unmuted" }, events);
    }

    [Fact]
    public void One_sfx_by_name()
    {
        // The entry is not play on awake, so nothing plays until PlaySfx.
        var hit = Entry("Hit", new AudioOptions(1, false, false), 1);
        var manager = StartScene(1, new[] { hit }, new Audio[0]);

        manager.PlaySfx("Hit");
        manager.GetSfx("Hit").time = 2;
        // AudioSource.Play rewinds a source that is already playing. Time staying at 2 therefore
        // shows that PlaySfx leaves an already playing source alone.
        manager.PlaySfx("Hit");
        Assert.True(manager.SfxIsPlaying("Hit"));
        Assert.Equal(2, manager.GetSfxActualTime("Hit"));
        manager.PauseSfx("Hit");
        Assert.False(manager.SfxIsPlaying("Hit"));
        Assert.Equal(2, manager.GetSfxActualTime("Hit"));
        manager.PlaySfx("Hit");
        manager.StopSfx("Hit");
        // Stop resets time to 0, unlike the pause before it.
        Assert.Equal(0, manager.GetSfxActualTime("Hit"));
        Assert.Same(hit.clip, manager.GetSfxClip("Hit"));
        // The manager hands back the very Audio object from its list.
        Assert.Same(hit, manager.getSfxAudio("Hit"));
    }

    [Fact]
    public void One_bgm_by_name()
    {
        var theme = Entry("Theme", new AudioOptions(1, true, false), 1);
        var manager = StartScene(1, new Audio[0], new[] { theme });

        manager.PlayBgm("Theme");
        manager.GetBgm("Theme").time = 2;
        // As with the SFX case, a second play leaves the time at 2.
        manager.PlayBgm("Theme");
        Assert.True(manager.BgmIsPlaying("Theme"));
        Assert.Equal(2, manager.GetBgmActualTime("Theme"));
        manager.PauseBgm("Theme");
        Assert.False(manager.BgmIsPlaying("Theme"));
        Assert.Equal(2, manager.GetBgmActualTime("Theme"));
        manager.PlayBgm("Theme");
        manager.StopBgm("Theme");
        Assert.Equal(0, manager.GetBgmActualTime("Theme"));
        Assert.Same(theme.clip, manager.GetBgmClip("Theme"));
        Assert.Same(theme, manager.getBgmAudio("Theme"));
    }

    [Fact]
    public void An_unknown_name_logs_an_error_and_gives_null_false_or_0()
    {
        var manager = StartScene(1, new Audio[0], new Audio[0]);

        // Playing an unknown name only logs; it does not throw.
        manager.PlaySfx("Nope");
        Assert.Null(manager.GetSfx("Nope"));
        Assert.Null(manager.GetSfxClip("Nope"));
        Assert.Null(manager.getSfxAudio("Nope"));
        Assert.False(manager.SfxIsPlaying("Nope"));
        // The time query gives 0 for an unknown name rather than throwing.
        Assert.Equal(0, manager.GetSfxActualTime("Nope"));
        // The message text is matched exactly as it is logged.
        Assert.Contains("Sfx Nope does not exists.", errors.ToString());
        Assert.Null(manager.GetBgm("Gone"));
        Assert.False(manager.BgmIsPlaying("Gone"));
        Assert.Contains("Bgm Gone does not exists.", errors.ToString());
    }

    [Fact]
    public void Entries_take_the_default_options_and_an_empty_scene_list()
    {
        var clip = AudioClip.Create("clip", 1, 1, 44100, false);
        // A null scene list becomes an empty one, the same as leaving it out.
        var audio = new Audio("Hit", clip, null);
        var options = new AudioOptions();

        Assert.Empty(audio.scenesUsed);
        Assert.Empty(new Audio("Hit", clip).scenesUsed);
        foreach (var defaults in new[] { audio.audioOptions, options })
        {
            // The tuple order follows the constructor's parameter order: volume, loop, play on
            // awake, pitch and priority.
            Assert.Equal((1f, false, true, 1f, 128), (defaults.volume, defaults.loop, defaults.playOnAwake, defaults.pitch, defaults.priority));
        }
    }
}
