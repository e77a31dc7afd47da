// The start: the chapter map, the intro and the outro, played through their scenes.
using EduUtils.Interface.CapitolInterface;
using UnityEngine;
using Xunit;

namespace Mate3.Tests
{
    public class StartTests
    {
        [Fact]
        public void PlayOnAChosenGameStoresItsIntroAndOpensTheIntro()
        {
            var play = new Play("Interface_Capitol", chapter: 3);
            play.Do("click cap3game2");
            Assert.Equal(Play.Find("cap3game2").transform.position, Play.Find("indicator").transform.position);
            play.Do("click play");
            Assert.Equal("Intro", play.Scene);
            Assert.Equal("c3i2", PlayerPrefs.GetString("Intro"));
            Assert.Equal("cap3game2", PlayerPrefs.GetString("Game"));
        }

        [Fact]
        public void TheMapOpensOnTheFirstLessonAndADoubleClickStartsAGame()
        {
            var play = new Play("Interface_Capitol");
            Assert.True(Play.Find("indicator/lessonMark").activeSelf);
            play.Do("dclick cap0game4");
            Assert.Equal("Intro", play.Scene);
            Assert.Equal("cap0game4", PlayerPrefs.GetString("Game"));
        }

        [Fact]
        public void BackReportsTheMissingMainMenuAndTheMapStays()
        {
            var play = new Play("Interface_Capitol").Do("click back", "click cap0game1");
            Assert.Contains("Scene 'Interface' couldn't be loaded", play.Text);
            Assert.Equal("Interface_Capitol", play.Scene);
            Assert.True(Play.Find("indicator/gameMark").activeSelf);
        }

        [Fact]
        public void IntroArrowsShowOnlyTowardsASlide()
        {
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
    }
}
