// The start: the chapter map, the intro and the outro, played through their scenes.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Selecting and starting are separate steps here: the click on cap3game2 only moves the
        /// indicator, and the play click opens the intro, which stores the intro key derived from
        /// chapter 3, game 2 as c3i2.
        /// </summary>
        [Fact]
        public void PlayOnAChosenGameStoresItsIntroAndOpensTheIntro()
        {
            var play = new Play("Interface_Capitol", chapter: 3);
            play.Do("click cap3game2");
            Assert.Equal(Play.Find("cap3game2").transform.position, Play.Find("indicator").transform.position);
            play.Do("click play");
            Assert.Equal("Intro", play.Scene);
            Assert.Equal("c3i2", PlayerPrefs.GetString("Intro", ""));
            Assert.Equal("cap3game2", PlayerPrefs.GetString("Game", ""));
        }

        [Fact]
        public void TheMapOpensOnTheFirstLessonAndADoubleClickStartsAGame()
        {
            var play = new Play("Interface_Capitol");
            Assert.True(Play.Find("indicator/lessonMark").activeSelf);
            // A double click skips the play button and goes to the intro directly, still storing
            // the chosen game.
            play.Do("dclick cap0game4");
            Assert.Equal("Intro", play.Scene);
            Assert.Equal("cap0game4", PlayerPrefs.GetString("Game", ""));
        }

        [Fact]
        public void BackReportsTheMissingMainMenuAndTheMapStays()
        {
            // Back asks for a scene named Interface, which cannot be loaded here, so the test
            // reads the reported error and then clicks a game to prove the map still responds.
            var play = new Play("Interface_Capitol").Do("click back", "click cap0game1");
            Assert.Contains("Scene 'Interface' couldn't be loaded", play.Text);
            Assert.Equal("Interface_Capitol", play.Scene);
            Assert.True(Play.Find("indicator/gameMark").activeSelf);
        }

        [Fact]
        public void IntroArrowsShowOnlyTowardsASlide()
        {
            // On the first slide only the right arrow shows, and after one step right the last
            // slide hides it again.
            var play = new Play("Interface_Capitol").Do("click cap0game2", "click play");
            Assert.False(Play.Shown("left"));
            Assert.True(Play.Shown("right"));
            play.Do("click right");
            Assert.Equal("c0i2_1", Play.Get<SpriteRenderer>("slide").sprite.name);
            Assert.False(Play.Shown("right"));
            play.Do("click left");
            Assert.Equal("c0i2", Play.Get<SpriteRenderer>("slide").sprite.name);
            Assert.False(Play.Shown("left"));
        }

        [Fact]
        public void ContinueOpensTheStoredGameAndItsCloseButtonLeadsBackToTheMap()
        {
            // Continue opens the scene named by the stored Game value, so the game chosen on the
            // map is the one that loads.
            var play = new Play("Interface_Capitol").Do("click cap0game2", "click play", "click continue");
            Assert.Equal("cap0game2", play.Scene);
            play.Do("click close");
            Assert.Equal("Interface_Capitol", play.Scene);
        }

        [Fact]
        public void DieRunsOnceAndTheOutroShowsItsResultRightAfterTheWaitUntilAClick()
        {
            var play = new Play("cap0game2");
            CustomGameScript game = Play.Script<CustomGameScript>();
            // The second die call must be refused, and the refusal appears as text rather than an
            // exception.
            game.die(1);
            game.die(0);
            Assert.Contains("Cannot call die more than 1 time!!!", play.Text);
            while (play.Scene != "Outro") play.Do("wait 0.02");
            Assert.Contains("result [shows won]", play.Do("show").Text);
            AudioSource[] sources = EngineHost.Objects.First(o => o.name == "SoundManager").GetComponents<AudioSource>();
            Assert.Contains(sources, s => s.isPlaying && s.clip.name == "wonVoice");
            play.Do("click result");
            Assert.Equal("Interface_Capitol", play.Scene);
        }

        [Fact]
        public void ShowTellsNotWhatAClearChildOfASequenceHides()
        {
            var play = new Play("cap2game2").Do("wait 1", "show");
            Assert.Contains("number [shows (clear)]", play.Text);
            // The pattern fails if any shows entry puts a word before (clear), so a clear child
            // reports no hidden content.
            Assert.DoesNotMatch(@"\[shows \S+ \(clear\)\]", play.Text);
        }
    }
}
