/*
 * Drives the two AudioItem channel kinds against a small bundled clip and checks what reaches the
 * engine's AudioSource. Channel builds each fixture: it starts the world, writes a one-second clip
 * bundle at the given path, initialises AudioItem and creates a channel of the given type.
 */
using System.IO;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // Music and sound-effect channels, as Lua drives AudioItem; clips load through ResManager (BaseModule's tick).
    public class AudioTests
    {
        private static AudioItem Channel(int type, string clipPath)
        {
            WorldData.Start();
            TestEnv.Bundle(Path.Combine(Application.streamingAssetsPath, clipPath + ".assetbundle"), ("clip.audio", "{\"length\":1}"));
            AudioItem.Init();
            return new AudioItem(type);
        }

        private static AudioSource Source()
        {
            // Takes the first AudioSource in the scene, so each test relies on its own channel's
            // source being the only one.
            return Object.FindObjectsOfType<AudioSource>()[0];
        }

        [Fact]
        public void MusicLoadsPlaysAtItsVolumeAndEnds()
        {
            AudioItem music = Channel(1, "a26/bgm");
            music.SetChannelVo(true, 0.8f, false);
            music.Play("a26/bgm");
            // Play returns before the clip is there, and the channel reports loading until
            // ResManager delivers it.
            Assert.True(music.isLoading);
            TestEnv.Until(() => music.isPlaying);
            Assert.Equal(1f, music.clip.length);
            Assert.Equal(0.8f, Source().volume);
            TestEnv.Until(() => !music.isPlaying, 40);
        }

        [Fact]
        public void PauseMuteLoopVolumeAndStopReachTheSource()
        {
            AudioItem sfx = Channel(2, "a26/hit");
            // With the first argument false, Play only loads the clip, and it stays silent until
            // Replay.
            sfx.SetChannelVo(false, 1f, false);
            sfx.Play("a26/hit");
            TestEnv.Until(() => sfx.clip != null);
            Assert.False(sfx.isPlaying);
            sfx.Replay();
            sfx.pause = true;
            Assert.False(sfx.isPlaying);
            sfx.pause = false;
            sfx.loop = true;
            sfx.mute = true;
            sfx.volume = 0.3f;
            // With loop on, the one-second clip is still playing after these sixty steps.
            EngineLoop.RunUntil(() => false, 60);
            Assert.True(sfx.isPlaying);
            Assert.True(Source().mute);
            Assert.Equal(0.3f, Source().volume);
            sfx.Stop();
            Assert.False(sfx.isPlaying);
        }

        [Fact]
        public void DisposeRemovesTheSourceAndForceDisposeTheResource()
        {
            AudioItem sfx = Channel(2, "a26/boom");
            sfx.ForceDispose = true;
            sfx.Play("a26/boom");
            TestEnv.Until(() => sfx.isPlaying);
            sfx.Dispose();
            Assert.Empty(Object.FindObjectsOfType<AudioSource>());
            // ForceDispose makes Dispose release the clip from ResManager as well.
            Assert.Null(ResManager.Instance.GetRes("a26/boom"));
        }
    }
}
