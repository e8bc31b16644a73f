using Core;
using Scenes.Title;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTest : GameTest
    {
        [Fact]
        public void TheProgramStartLoadsTheTitleSceneAndShowsTheVersion()
        {
            Launch();

            Assert.NotNull(Find("Title").GetComponent<TitleScene>());
            Assert.Equal(App.Instance.GetVersion(), TextAt("Title/version"));
        }
    }
}
