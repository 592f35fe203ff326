/*
 * Drives the loading scene, the intro slides and the route to the map through the engine's scenes,
 * frames and simulated clicks, and asserts on the loaded level, the art platform, the music and
 * the text on screen. Each test begins with Game.Fresh or Game.Start, which clear the shared
 * engine and the saved values, so no test depends on another.
 */
using AssemblyCSharp;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchPlaysIntroMusicAndGoesToIntroAfterThreeSeconds()
        {
            Game.Fresh();
            Engine.LoadScene("LoadingLevel");
            // At 2.5 seconds the loading scene is still up; the further 0.6 seconds below crosses
            // three seconds and lands on the intro.
            Commands.Wait(2.5f);
            Assert.Equal("LoadingLevel", Application.loadedLevelName);
            // Fresh sets the screen to 1280 x 720, so a height of 720 picks "2x", as the last row
            // of the next test also expects.
            Assert.Equal("2x", tk2dSystem.CurrentPlatform);
            Assert.True(LanguageManager.PackLoaded);
            var music = Game.Find<AudioSource>("SoundManager");
            Assert.True(music.isPlaying && music.loop);
            Assert.Equal("intro", music.clip.name);
            Commands.Wait(0.6f);
            Assert.Equal("IntroLevel", Application.loadedLevelName);
        }

        [Fact]
        public void LaterLaunchGoesToTheMapAndPlatformFollowsScreenHeight()
        {
            int[] heights = { 1080, 480, 720 };
            string[] platforms = { "4x", "1x", "2x" };
            // Each height gets a fresh start and a reload of the loading scene; only the last
            // load, at 720, is left running for the wait.
            for (int i = 0; i < heights.Length; i++)
            {
                // A saved FirstLoad of 0 sends the launch to the map; with no saved key, as in the
                // test above, the intro follows.
                Game.Fresh("FirstLoad", 0);
                Screen.SetResolution(1920, heights[i], false);
                Engine.LoadScene("LoadingLevel");
                Assert.Equal(platforms[i], tk2dSystem.CurrentPlatform);
            }
            Commands.Wait(3.1f);
            Assert.Equal("MapLevel", Application.loadedLevelName);
        }

        [Fact]
        public void IntroTapsBringEachSlideInAndThenTheMap()
        {
            Game.Start("IntroLevel");
            Commands.Wait(1.1f);
            Assert.True(Game.Shows("SlideText", "Long ago the valley lived in peace."));
            Commands.Click("Clicker");
            Commands.Wait(1.1f);
            // After a tap the previous slide is expected at x = 2000, compared to one decimal
            // place.
            Assert.Equal(2000f, GameObject.Find("Slide0").transform.position.x, 1);
            Assert.True(Game.Shows("SlideText", "Then an army of the dead came down from the mountains."));
            Commands.Click("Clicker");
            Commands.Wait(1.1f);
            Assert.True(Game.Shows("SlideText", "One warrior took up his sword to stand against it."));
            Commands.Click("Clicker");
            Assert.Equal("MapLevel", Application.loadedLevelName);
        }
    }
}
