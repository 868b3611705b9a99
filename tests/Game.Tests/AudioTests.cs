/*
 * Builds the sound and back-key services the way the game's start joins them, then checks them
 * through ServiceLocator. A nested loader registers MusicService, and the services object gets a
 * sound table holding one entry. The tests judge what is audible by scanning every AudioSource for
 * isPlaying. Each test boots scene 0 afresh, so services and sound channels from one test don't
 * reach the next.
 */
using System.Linq;
using QuameVio.Audio;
using UnityEngine;
using Xunit;

public class AudioTests
{
	/// <summary>
	/// Registers MusicService under its own type, which is how the music tests find one with
	/// GetService&lt;MusicService&gt;().
	/// </summary>
	class Loader : ServiceLoader
	{
		protected override void DoSetFactoryServiceRegistrations()
		{
			new FactoryServiceRegistration<MusicService, MusicService>().SetServiceRegistration(this);
		}
	}

	/// <summary>
	/// Kept so the tests can check by reference which clip actually plays.
	/// </summary>
	static AudioClip s_jump;

	/// <summary>The services object as the start joins it: loader, the sound table with its registration, the back key.</summary>
	static GameObject StartServices()
	{
		Boot.Scene(0);
		GameObject go = new GameObject("TestServices");
		// The object is inactive while its components go on. That way the loader, the filled table
		// and the registrations are all in place before SetActive(true) brings them up together.
		go.SetActive(false);
		go.AddComponent<Loader>();
		s_jump = Resources.Load<AudioClip>("pug_jump");
		// The table has only PUG_JUMP. Any other id, such as CAT_SPAWN, has no entry, and the
		// missing-entry test depends on that.
		go.AddComponent<AudioService>().m_audioList = new[] { new AudioSingletonData { m_id = AudioSingletonEnum.PUG_JUMP, m_clip = s_jump } };
		go.AddComponent<AudioServiceRegistration>();
		go.AddComponent<BackButtonServiceRegistration>();
		go.SetActive(true);
		return go;
	}

	static AudioSource[] Playing()
	{
		// Counts any playing source in the scene, whoever owns it. The pause tests rely on a
		// paused source not counting here.
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).ToArray();
	}

	[Fact]
	public void PlaySoundPlaysTheClipTheTableMapsToTheId()
	{
		StartServices();
		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_JUMP);
		Assert.Same(s_jump, Assert.Single(Playing()).clip);
	}

	[Fact]
	public void TheStartWarnsOfAMissingEntryAndPlayingItLogsAnError()
	{
		string log = Boot.Log(() => StartServices());
		Assert.Contains("Warning: ", log);
		Assert.Contains("missing a define for value - CAT_SPAWN", log);
		// A missing id is expected to log an error and start no source.
		log = Boot.Log(() => ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.CAT_SPAWN));
		Assert.StartsWith("Error: ", log);
		Assert.Contains("Did not find resource with id - CAT_SPAWN", log);
		Assert.Empty(Playing());
	}

	[Fact]
	public void WithAudioDisabledNothingPlays()
	{
		StartServices();
		// The flag is static, so the finally block turns it back off. Otherwise a failing assert
		// would silence the tests that run after this one, since they run one at a time.
		AudioManager.audioDisabled = true;
		try
		{
			ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_JUMP);
			Assert.Null(ServiceLocator.Get.GetService<AudioService>().PlaySoundLoop(AudioSingletonEnum.PUG_JUMP));
			Assert.Empty(Playing());
		}
		finally
		{
			AudioManager.audioDisabled = false;
		}
	}

	[Fact]
	public void PlaySoundLoopGivesASourceTheCallerCanStop()
	{
		StartServices();
		ManagedAudioSource source = ServiceLocator.Get.GetService<AudioService>().PlaySoundLoop(AudioSingletonEnum.PUG_JUMP);
		Assert.True(source.isPlaying);
		source.Stop();
		Assert.False(source.isPlaying);
		Assert.Empty(Playing());
	}

	[Fact]
	public void MusicPlaysOneTrackAndDoesNotRestartTheSameOne()
	{
		GameObject services = StartServices();
		MusicService music = ServiceLocator.Get.GetService<MusicService>();
		AudioClip menu = Resources.Load<AudioClip>("menu_music"), tally = Resources.Load<AudioClip>("tally_music");
		music.PlayMusic(menu);
		// At 1/60 s a frame, 30 frames are 0.5 s. The second PlayMusic of the same clip must leave
		// the services object's source at 0.5 s instead of restarting it at 0.
		Engine.Run(30);
		music.PlayMusic(menu);
		AudioSource source = services.GetComponent<AudioSource>();
		Assert.Equal(0.5f, source.time, 2);
		Engine.Run(60);
		Assert.True(music.IsPlaying(menu));
		music.PlayMusic(tally);
		Assert.True(music.IsPlaying(tally));
		Assert.False(music.IsPlaying(menu));
		// One playing source after the switch means the menu track did not go on playing under the
		// tally track.
		Assert.Same(tally, Assert.Single(Playing()).clip);
	}

	[Fact]
	public void MusicStopsOnlyForItsOwnTrackAndNotAtAllWhileDisabled()
	{
		StartServices();
		MusicService music = ServiceLocator.Get.GetService<MusicService>();
		AudioClip menu = Resources.Load<AudioClip>("menu_music"), tally = Resources.Load<AudioClip>("tally_music");
		music.PlayMusic(menu);
		// Stopping a clip that is not the current track is expected to leave the current one
		// playing.
		music.StopMusic(tally);
		Assert.True(music.IsPlaying(menu));
		// Once disabled, music reports nothing playing, and a later PlayMusic starts nothing.
		music.Enabled = false;
		Assert.False(music.IsPlaying(menu));
		music.PlayMusic(tally);
		Assert.Empty(Playing());
	}

	[Fact]
	public void PausedMusicStillCountsAsPlayingAndResumes()
	{
		StartServices();
		MusicService music = ServiceLocator.Get.GetService<MusicService>();
		AudioClip game = Resources.Load<AudioClip>("game_music");
		music.PlayMusic(game);
		music.Pause(true);
		Assert.Empty(Playing());
		// The scan finds nothing playing, yet IsPlaying still holds for the paused clip.
		Assert.True(music.IsPlaying(game));
		music.Pause(false);
		Assert.Same(game, Assert.Single(Playing()).clip);
	}

	[Fact]
	public void EscapeRaisesBackButtonPressedWithTheNumberOfListeners()
	{
		StartServices();
		BackButtonService back = ServiceLocator.Get.GetService<BackButtonService>();
		int first = 0, second = 0;
		back.BackButtonPressedEvent += n => first = n;
		back.BackButtonPressedEvent += n => second = n;
		// A frame without Escape raises nothing. With Escape, both handlers receive 2, the number
		// attached.
		Engine.Run(1);
		Assert.Equal(0, first);
		Engine.Run(1, new InputState { keys = { KeyCode.Escape } });
		Assert.Equal(2, first);
		Assert.Equal(2, second);
	}

	[Fact]
	public void ApplicationPausePausesTheSoundsAndResumeUnpausesThem()
	{
		StartServices();
		ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.PUG_JUMP);
		Engine.Broadcast("OnApplicationPause", true);
		Assert.Empty(Playing());
		// The sound stays paused across 120 frames and is expected to play again on resume.
		Engine.Run(120);
		Engine.Broadcast("OnApplicationPause", false);
		Assert.Single(Playing());
	}
}
