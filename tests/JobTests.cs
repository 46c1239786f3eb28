/*
 * Runs each list job end to end. A DemoServer on a free loopback port serves the data, the start's
 * Scene builds and plays the scene, and the assertions read the message and slot texts. Tests run
 * one at a time because components, coroutines and PublicVariableStorage are static and shared.
 * History and VR data come from files written into a per-test temp folder before loading.
 */
using System;
using System.IO;
using System.Linq;
using Cydafen_Android_ClassDLL;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One server serves the whole test class through IClassFixture; port 0 lets the system choose, Url
/// reads the bound address back, and Dispose stops it after the last test.
/// </summary>
public sealed class DemoServerFixture : IDisposable
{
    public readonly WebApplication App = DemoServer.Start(0);
    public string Url { get { return App.Urls.First(); } }
    public void Dispose() { App.StopAsync().Wait(); }
}

// Each job through the start's own scene, against the server replacement on a free loopback port.
public class JobTests : IClassFixture<DemoServerFixture>
{
    readonly string server;

    public JobTests(DemoServerFixture fixture)
    {
        server = fixture.Url;
        // Static values survive earlier tests in the same process, so the page and button indices
        // are reset. A fresh persistentDataPath keeps PlayerPrefs.json and android_u3d.json from
        // carrying over.
        PublicVariableStorage.threeNumberIndex = 1;
        PublicVariableStorage.two_ButtonIndex = "0";
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    /// <summary>
    /// Clicks run in order after the first play, each as METHOD:ARG,ARG for Scene.Click.
    /// </summary>
    Scene Load(AssetLoadEnum pattern, string user = "", params string[] clicks)
    {
        Scene scene = Scene.Load(server, user, pattern);
        foreach (string click in clicks) scene.Click(click);
        return scene;
    }

    static void Shows(Scene scene, params string[] items)
    {
        Assert.Equal(string.Empty, scene.json.MessageText.text);
        // Compares titles (text before the first " | ") of non-empty slots in order, so a 2-entry
        // page in 4 slots checks just 2 titles; a shown message fails the test.
        Assert.Equal(items, scene.Items.Where(i => i != string.Empty).Select(i => i.Split(" | ")[0]));
    }

    [Fact]
    public void HomePageShowsPostsWithTheirFirstImage()
    {
        Scene scene = Load(AssetLoadEnum.HomePage);
        // Full slot format: title, user, date, thumbnail.
        Assert.Equal("今天去了天文馆 | 李明 | 2017-04-01 | dynamic/1a.jpg", scene.Items[1]);
        Shows(scene, "故宫的雪", "今天去了天文馆");
    }

    [Fact]
    public void PanoramicImageShowsNewestArticlesOnPageOne()
    {
        Shows(Load(AssetLoadEnum.PanoramicImage), "西湖", "黄山", "长城", "故宫");
    }

    [Fact]
    public void PanoramicVideoShowsVideos()
    {
        Shows(Load(AssetLoadEnum.PanoramicVideo), "熊猫", "日食");
    }

    [Fact]
    public void MyCollectionShowsTheUsersCollection()
    {
        Shows(Load(AssetLoadEnum.MyCollection, "1"), "故宫", "西湖");
        // A user with nothing collected gets 没有东西！ instead of items.
        Assert.Equal("没有东西！", Load(AssetLoadEnum.MyCollection, "3").json.MessageText.text);
    }

    [Fact]
    public void MyAttentionShowsFollowedChannels()
    {
        // Four channel slots; two followed channels leave the last two blank.
        Assert.Equal(new[] { "天文", "地理", "", "" }, Load(AssetLoadEnum.MyAttention, "1").Channels);
    }

    [Fact]
    public void AllWikiShowsChannelsAndOpensTheOneAtTwoButtonIndex()
    {
        // Set before Load, because the scene reads it while starting; the second-level label then
        // shows it.
        PublicVariableStorage.two_ButtonIndex = "1";
        Scene scene = Load(AssetLoadEnum.AllWiki);
        Assert.Equal(new[] { "天文", "历史", "地理", "动物" }, scene.Channels);
        Assert.Equal("1", scene.json.switchPatt.twoLevelMenu.text);
        Shows(scene, "故宫", "长城");
    }

    [Fact]
    public void ByWikiShowsOnlyTheChannelsPanoramicArticles()
    {
        // Scene.Click converts "1" and "false" to the parameter types of byWiki.
        Shows(Load(AssetLoadEnum.AllWiki, "", "byWiki:1,false"), "银河", "月球");
    }

    [Fact]
    public void OverViewFileNameFalseOpensPanoramicComics()
    {
        Shows(Load(AssetLoadEnum.AllWiki, "", "overViewFileName:false"), "西湖", "黄山", "长城", "故宫");
    }

    [Fact]
    public void MyShowsTheUsersCreations()
    {
        Shows(Load(AssetLoadEnum.My, "1"), "黄山", "长城", "银河");
    }

    void GiveHistory()
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"),
            "{\"data\":\"h1#用户一#标题一#t1.jpg#c1#2017-01-01#PanoramicImage|h2#用户二#标题二#t2.jpg#c2#2017-01-02#VR\"}");
    }

    [Fact]
    public void HistoryShowsSavedEntries()
    {
        GiveHistory();
        Shows(Load(AssetLoadEnum.History), "标题一", "标题二");
    }

    [Fact]
    public void DeleteAllEmptiesTheHistory()
    {
        GiveHistory();
        // After DeleteALL, a new StartLoad finds no history and shows 没有东西！.
        Scene scene = Load(AssetLoadEnum.History, "", "DeleteALL", "StartLoad");
        Assert.Equal("没有东西！", scene.json.MessageText.text);
    }

    [Fact]
    public void VrShowsEntriesSavedOnTheDevice()
    {
        // The VR list reads android_u3d.json from persistentDataPath; without the file the scene
        // asks for a download instead.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "android_u3d.json"),
            "[{\"title\":\"VR一\",\"userName\":\"李明\",\"creatDate\":\"2017-05-01\",\"headUrl\":\"h\",\"picName\":\"p.jpg\",\"fileName\":\"f\"}]");
        Shows(Load(AssetLoadEnum.VR), "VR一");
    }

    // 页码恢复：离开时的页，菜单按钮回到第一页
    [Fact]
    public void PageRestoreShowsTheLeftPageAndAMenuButtonGoesBackToPageOne()
    {
        // Page 2 with 4 slots starts at the fifth entry, here the last two. The scene restores
        // that page in its labels, and loadImage:false goes back to page 1.
        PublicVariableStorage.threeNumberIndex = 2;
        Scene scene = Load(AssetLoadEnum.PanoramicImage);
        Assert.Equal("2", scene.json.switchPatt.threeLevelMenu.text);
        Assert.Equal("2", scene.json.switchPatt.selectItemPage);
        Shows(scene, "月球", "银河");
        scene.Click("loadImage:false");
        Shows(scene, "西湖", "黄山", "长城", "故宫");
    }

    [Theory]
    [InlineData("4")] // 只有视频，没有全景
    [InlineData("5")] // 频道没有词条：无数据
    public void ChannelWithoutPanoramicArticlesShowsNothing(string wikiId)
    {
        // Both a channel with only videos and an empty channel end with the message and all four
        // slots blank.
        Scene scene = Load(AssetLoadEnum.AllWiki, "", "byWiki:" + wikiId + ",false");
        Assert.Equal("没有东西！", scene.json.MessageText.text);
        Assert.All(scene.Items, i => Assert.Equal(string.Empty, i));
    }

    [Theory]
    [InlineData(AssetLoadEnum.MyCollection)]
    [InlineData(AssetLoadEnum.MyAttention)]
    [InlineData(AssetLoadEnum.My)]
    public void UserJobsNeedALogin(AssetLoadEnum pattern)
    {
        // With the default empty user, these jobs stop with 您未登录.
        Assert.Equal("您未登录", Load(pattern).json.MessageText.text);
    }

    [Fact]
    public void UserWhoFollowsNothingIsTold()
    {
        Scene scene = Load(AssetLoadEnum.MyAttention, "3");
        // Following nothing also leaves every channel slot blank.
        Assert.Equal("你没有关注的类目！", scene.json.MessageText.text);
        Assert.All(scene.Channels, c => Assert.Equal(string.Empty, c));
    }

    [Fact]
    public void EmptyHistoryShowsNothing()
    {
        Assert.Equal("没有东西！", Load(AssetLoadEnum.History).json.MessageText.text);
    }

    [Fact]
    public void UnreachableServerIsTold()
    {
        // Nothing listens on loopback port 1, so the post fails and the scene shows 服务器开了会小差！.
        Scene scene = Scene.Load("http://127.0.0.1:1", "", AssetLoadEnum.HomePage);
        Assert.Equal("服务器开了会小差！", scene.json.MessageText.text);
    }

    [Fact]
    public void VrWithoutTheDeviceFileAsksForADownload()
    {
        Assert.Equal("请在示例百科中下载VR词条", Load(AssetLoadEnum.VR).json.MessageText.text);
    }
}
