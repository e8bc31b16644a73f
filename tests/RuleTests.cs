using System;
using System.Collections.Generic;
using Core;
using Core.VO;
using Faye.Shared;
using Shared;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RuleTests : GameTest
    {
        [Fact]
        public void PromisesSettleOnceAndTellLateCallbacksAtOnce()
        {
            var values = new List<string>();
            var promise = new Promise<string>();
            promise.Done(values.Add).Catch(e => values.Add("error"));
            promise.Resolve("a");
            promise.Resolve("b");
            promise.Reject(new Exception());
            promise.Done(values.Add);
            Assert.Equal(new[] { "a", "a" }, values);

            var flow = new SPromise();
            flow.Reject(new Exception("first"));
            flow.Reject(new Exception("second"));
            flow.Catch(e => values.Add(e.Message));
            Assert.True(flow.isRejected);
            Assert.Equal("first", values[2]);
            flow.Resolve();
            Assert.False(flow.isRejected);
        }

        [Fact]
        public void SceneAssetsFindOnlyWhatWasLoadedAsItsType()
        {
            var assets = new SceneAssets();
            var load = assets.Load(new List<string> { "a", "a", "" }, typeof(Sprite));
            while (load.MoveNext()) { }
            load = assets.Load(new List<string> { "b" });
            while (load.MoveNext()) { }

            Assert.NotNull(assets.Find<Sprite>("a"));
            Assert.Null(assets.Find<GameObject>("a"));
            Assert.NotNull(assets.Find<GameObject>("b"));
            Assert.Null(assets.Find<Sprite>("c"));
            assets.Dispose();
            Assert.Null(assets.Find<Sprite>("a"));
        }

        [Fact]
        public void TheServersRefusalReachesTheCallerAsItsMessage()
        {
            StartAsNewPlayer();
            var messages = new List<string>();
            App.proxy.Post<AchievementListVO>("achievement/receive", "code", 2).Catch(e => messages.Add(e.Message));
            App.proxy.Post<PlayerVO>("player/create", "name", "A", "title_code", 1).Catch(e => messages.Add(e.Message));
            server.Dispose();
            App.proxy.Post<PlayerVO>("player").Catch(e => messages.Add(e.Message));

            Assert.Equal(new[] { "まだ達成していません", "2文字以上8文字以下で入力してください" }, messages.GetRange(0, 2));
            Assert.Equal(3, messages.Count);
        }
    }
}
