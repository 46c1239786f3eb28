/*
 * Fetches lists of panoramic articles, videos, channels and user items from a web server or from
 * local storage, and hands them to paging UI components. Each public load method clears the
 * message text, records the mode in the static Pattern, optionally resets the shared third-level
 * index, and starts a coroutine. The coroutine posts a WWWForm, parses the JSON reply with LitJson
 * into ObjectStore records, stores them in Obj and gives them to pagin or follow_paging. Channel
 * lists chain into per-channel article requests, whose articles are filtered by overViewFileName
 * before display. Failed requests, no-data replies and missing logins usually end in a helper that
 * clears the pagers and shows a message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using Cydafen_Android_ClassDLL;

public class JsonAnalysis : MonoBehaviour
{
    //服务器地址
    public static string server = "http://203.0.113.10:8080";
    //全景漫画
    string panoramic_image = server + "/DemoProject/artic/getNewOverViewArtic.do";
    //全景视频
    string panoramic_video = server + "/DemoProject/artic/getNewVideoArtic.do";
    //主页解析地址
    string homePage = server + "/DemoProject/dynamic/getOverDynamicInfo.do";
    //我的关注
    string myFocus = server + "/DemoProject/follow/getMyFollowWiki.do";
    //我的收藏
    string myFavorites = server + "/DemoProject/artic/getCollectArtic.do";
    //所有频道
    string allWiki = server + "/DemoProject/wiki/getAllWiki.do";
    //根据wiki获取词条
    string articByWiki = server + "/DemoProject/artic/getArticByWiki.do";
    //我的创作
    string myCreation = server + "/DemoProject/artic/getUserCreateArticsByEnclosure.do";

    /// <summary>
    /// Static, so it keeps its value across scene loads: a value set before this component starts
    /// decides which list Start loads. Every load method overwrites it with its own mode.
    /// </summary>
    public static AssetLoadEnum Pattern = AssetLoadEnum.HomePage;

    //上一个状态
    public static AssetLoadEnum overAssetEnum = AssetLoadEnum.AllWiki;
 
    /// <summary>
    /// Holds the most recently parsed list; every handler replaces the whole array before handing
    /// it to a pager.
    /// </summary>
    public ObjectStore[] Obj;
    public Text MessageText;
    //自制上下左右翻页
    public Pagin pagin;
    //上下翻页
    public FollowPaging follow_paging;
    //左右翻页
    public PageNumberPaging pageNumber;
    //是否开始加载JSON
    bool isStartLoadJson;
    //储存当前词条ＪＳＯＮ数据
    JsonData allWikiJsonData;
    //用于记录关注词条
    string wikiID;
    //判断所有频道是否是第一次加载
    bool isStart = false;
    //三级菜单切换脚本
    public SwitchPattern switchPatt;

    //判断当前状态是否为所有频道状态
    bool isAllWiki = true;

    //判断是否清除VR指针
    bool isIndesClear = false;

    /// <summary>
    /// Set true only in Start, and only when the starting mode is not MyAttention.
    /// </summary>
    public static bool isStartBo=false;

    /// <summary>
    /// Builds the first view from the static Pattern. Apart from MyAttention, the channel list is
    /// always requested first, and then the branch for the current mode runs.
    /// </summary>
    void Start()
    {
        // In MyAttention mode the focus list fills the same channel pager, so the all-channel
        // request is skipped there.
        if (Pattern != AssetLoadEnum.MyAttention)
        {
            isStartBo = true;
            StartCoroutine(ienumerator_AllWiki());
            switchPatt.FirstLevelMenu_Switch(new GameObject("AllChannels").transform);
            
        }
    

        // The all-channel coroutine started above reads isAllWiki only after its request returns.
        // The value held at that moment decides whether it chains into byWiki; the AllWiki and
        // Default branches call loadAllWiki, which sets it back to true.
        isAllWiki = false;
        isIndesClear = false;
        PublicVariableStorage.sceneMode = SceneMode.Speed;

        MessageText.text = string.Empty;
        print(Pattern);
        // Each branch passes true as isStartLoadJson, so the stored third-level index survives the
        // scene start instead of being reset to 1.
        switch (Pattern)
        {
            case AssetLoadEnum.VR:
                GetPhotos();
                break;
            case AssetLoadEnum.History:
                StartLoad();
                break;
            case AssetLoadEnum.PanoramicImage:
                switchPatt.LeftMenu_Switch(new GameObject("PanoramicImage").transform);
                loadImage(true);
                break;
            case AssetLoadEnum.PanoramicVideo:
                switchPatt.LeftMenu_Switch(new GameObject("PanoramicVideo").transform);
                loadVideo(true);
                break;
            case AssetLoadEnum.HomePage:
                switchPatt.LeftMenu_Switch(new GameObject("HomePage").transform);
                loadHomePage(true);
                break;
            case AssetLoadEnum.MyCollection:
                switchPatt.RightMenu_Switch(new GameObject("Collection").transform);
                loadCollection(true);
                break;
            case AssetLoadEnum.MyAttention:
                switchPatt.FirstLevelMenu_Switch(new GameObject("MyAttention").transform);
                loadFocus(true);
                break;
            case AssetLoadEnum.AllWiki:
                switchPatt.FirstLevelMenu_Switch(new GameObject("AllWiki").transform);
                print("123");
                loadAllWiki();
                break;
            case AssetLoadEnum.ByWiki:
                StartCoroutine(ie_byWiki());
                break;
            case AssetLoadEnum.My:
                switchPatt.RightMenu_Switch(new GameObject("my").transform);
                myEntry(true);
                break;
            case AssetLoadEnum.Default:
                loadAllWiki();
                break;
        }
    }
    #region WWWForm添加
    /// <summary>
    /// The home page query is always sent with fixed values: non-anonymous flag "0", index 0 and
    /// user id "0".
    /// </summary>
    private WWWForm wf_HomePage()
    {
        WWWForm wwf = new WWWForm();
        wwf.AddField("isAnonymous", "0");
        wwf.AddField("index", "0");
        wwf.AddField("userId", "0");

        return wwf;
    }

    private WWWForm wf_Image()
    {
        WWWForm wwf = new WWWForm();
        wwf.AddField(string.Empty, string.Empty);
        return wwf;
    }

    private WWWForm wf_Video()
    {
        WWWForm wwf = new WWWForm();
        wwf.AddField(string.Empty, string.Empty);
        return wwf;
    }

    /// <summary>
    /// Null userID is normalised to empty here, before the request. After the reply,
    /// ienumerator_Collection compares userID with string.Empty, so a missing login and an empty
    /// one take the same not-logged-in branch.
    /// </summary>
    private WWWForm wf_Collection()
    {
        WWWForm wwf = new WWWForm();
        if (PublicVariableStorage.userID == null)
        {
            PublicVariableStorage.userID = string.Empty;
        }
        wwf.AddField("userId", PublicVariableStorage.userID);
        wwf.AddField("index", 0);

        return wwf;
    }

    private WWWForm wf_Focus()
    {
        WWWForm wwf = new WWWForm();
        if (PublicVariableStorage.userID == null)
        {
            PublicVariableStorage.userID = string.Empty;
        }
        print("=====>" + PublicVariableStorage.userID);
        wwf.AddField("userId", PublicVariableStorage.userID);
        wwf.AddField("index", 0);
        wwf.AddField("isPage", 0);

        return wwf;
    }

    private WWWForm wf_AllWiki()
    {
        WWWForm wwf = new WWWForm();
        wwf.AddField("userId", string.Empty);
        wwf.AddField("index", 0);

        return wwf;
    }

    /// <summary>
    /// Reads the wikiID field, so byWiki must store the channel id before this form is built. It
    /// always asks for the first page (index 0) with paging on.
    /// </summary>
    private WWWForm wf_byWiki()
    {
        WWWForm wwf = new WWWForm();
        wwf.AddField("wikiId", wikiID);
        wwf.AddField("articType", "0");
        wwf.AddField("isPage", "1");
        wwf.AddField("index", 0);

        return wwf;
    }

    /// <summary>
    /// Normalises a null userID to empty, like the other user forms, so ie_myEntry can detect a
    /// missing login by comparing with string.Empty.
    /// </summary>
    private WWWForm wf_myEntry()
    {
        WWWForm wwf = new WWWForm();
        if (PublicVariableStorage.userID == null)
        {
            PublicVariableStorage.userID = string.Empty;
        }
        wwf.AddField("userId", PublicVariableStorage.userID);
        wwf.AddField("enclosureType", 3);
        wwf.AddField("index", 0);

        return wwf;
    }
    #endregion

    #region  主页
    /// <summary>
    /// When isStartLoadJson is false (a user switch rather than scene start), the third-level index
    /// is reset to 1 so the list opens on its first entry.
    /// </summary>
    public void loadHomePage(bool isStartLoadJson)
    {
        if (!isStartLoadJson)
        {
            PublicVariableStorage.threeNumberIndex = 1;
            print("------------------------------------>" + PublicVariableStorage.threeNumberIndex);
        }

        MessageText.text = string.Empty;
        print("为空");
        Pattern = AssetLoadEnum.HomePage;
        StartCoroutine(ienumerator_HomePage());
    }

    IEnumerator ienumerator_HomePage()
    {
        WWW www = new WWW(homePage, wf_HomePage());
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            homePageJson(www.text);
        }
        else
        {
            ServerExceptionManager();
        }
    }

    /// <summary>
    /// Expects a top-level "msg" string and a "data" array. Only when msg, trimmed, differs from
    /// the no-data marker are the array items turned into ObjectStore records.
    /// </summary>
    void homePageJson(string text)
    {

        JsonData json = JsonMapper.ToObject(text);

        if (json["msg"].ToString().Trim() != "无数据")
        {

            int totalCount = json["data"].Count;

            Obj = new ObjectStore[totalCount];

            for (int i = 0; i < totalCount; i++)
            {
                string headPortrait = json["data"][i]["headUrl"].ToString();
                string userName = json["data"][i]["userName"].ToString();
                string entryTitle = json["data"][i]["content"].ToString();
                string thumbnailUrl = string.Empty;
                // addImageFileName may hold several comma-separated names. For "a.jpg,b.jpg" the
                // split gives two parts, so the thumbnail is "a.jpg"; a single name is used whole.
                if (json["data"][i]["addImageFileName"].ToString().Split(',').Length > 1)
                {
                    thumbnailUrl = json["data"][i]["addImageFileName"].ToString().Split(',')[0];
                }
                else
                {
                    thumbnailUrl = json["data"][i]["addImageFileName"].ToString();
                }
                // The replacement runs over the whole unsplit string, so every comma-separated
                // entry has its small overview path swapped for the big one.
                string contentUrl = json["data"][i]["addImageFileName"].ToString().Replace("smallOverViewFile", "bigOverViewFile");
                string updateDate = json["data"][i]["updateDate"].ToString();
                Obj[i] = new ObjectStore(headPortrait, userName, entryTitle, thumbnailUrl, contentUrl, updateDate);
            }
            pagin.Obj = Obj;
            pagin.loadEnum = AssetLoadEnum.HomePage;
            pagin.InitItems();

            // Restores the three-level menu to the stored index. For example, threeNumberIndex 3
            // passes a new GameObject named "3". Index 1 needs no switch, but switchPatt.load is
            // told the index in both cases.
            if (PublicVariableStorage.threeNumberIndex != 1)
            {
                switchPatt.ThreeLevelMenu_Switch(new GameObject(PublicVariableStorage.threeNumberIndex.ToString()).transform);
            }
            print("---------------------------------->" + PublicVariableStorage.threeNumberIndex);
            //根据缓存值，刷新selectItem脚本的缓存值
            switchPatt.load(PublicVariableStorage.threeNumberIndex.ToString());
        }
        else
        {
            NodataMessageManager();
        }

    }
    #endregion

    #region 全景漫画
    /// <summary>
    /// Same reset rule as loadHomePage. After that it starts the panoramic image request.
    /// </summary>
    public void loadImage(bool isStartLoadJson)
    {
        if (!isStartLoadJson)
        {
            PublicVariableStorage.threeNumberIndex = 1;
        }

        MessageText.text = string.Empty;
        Pattern = AssetLoadEnum.PanoramicImage;
        StartCoroutine(ienumerator_loadImage());

        // The coroutine has already sent its request before this runs, because it executes up to
        // its first yield inside StartCoroutine. This left-menu switch gets a GameObject with an
        // empty name.
        switchPatt.LeftMenu_Switch(new GameObject(string.Empty).transform);
    }

    IEnumerator ienumerator_loadImage()
    {
        WWW www = new WWW(panoramic_image, wf_Image());
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            imageJson(www.text);
        }
        else
        {
            ServerExceptionManager();
        }
    }

    /// <summary>
    /// Same shape as homePageJson, but the title, thumbnail and content fields come from title,
    /// titlePicName and overViewFileName.
    /// </summary>
    void imageJson(string text)
    {

        JsonData json = JsonMapper.ToObject(text);

        if (json["msg"].ToString().Trim() != "无数据")
        {

            int totalCount = json["data"].Count;

            Debug.Log(totalCount);

            Obj = new ObjectStore[totalCount];

            for (int i = 0; i < totalCount; i++)
            {
                string headPortrait = json["data"][i]["headUrl"].ToString();
                string userName = json["data"][i]["userName"].ToString();
                string entryTitle = json["data"][i]["title"].ToString();
                string thumbnailUrl = json["data"][i]["titlePicName"].ToString();
                string contentUrl = json["data"][i]["overViewFileName"].ToString().Replace("smallOverViewFile", "bigOverViewFile");
                string updateDate = json["data"][i]["updateDate"].ToString();
                Obj[i] = new ObjectStore(headPortrait, userName, entryTitle, thumbnailUrl, contentUrl, updateDate);
            }
            pagin.Obj = Obj;
            pagin.loadEnum = AssetLoadEnum.PanoramicImage;
            pagin.InitItems();

            if (PublicVariableStorage.threeNumberIndex != 1)
            {
                switchPatt.ThreeLevelMenu_Switch(new GameObject(PublicVariableStorage.threeNumberIndex.ToString()).transform);
            }
            // Unloads the shared asset bundle, if one is held, with Unload(true), which also
            // destroys objects loaded from it. The null-conditional call makes this a no-op when
            // none is loaded.
            PublicVariableStorage.assetBundle?.Unload(true);
            print("---------------------------------->" + PublicVariableStorage.threeNumberIndex);
            //根据缓存值，刷新selectItem脚本的缓存值
            switchPatt.load(PublicVariableStorage.threeNumberIndex.ToString());
        }
        else
        {
            NodataMessageManager();
        }

    }
    #endregion

    #region 全景视频
    /// <summary>
    /// Also copies isStartLoadJson into isIndesClear. A later ie_byWiki reads that flag to decide
    /// whether to reset the third-level index.
    /// </summary>
    public void loadVideo(bool isStartLoadJson)
    {
        if (!isStartLoadJson)
        {
            PublicVariableStorage.threeNumberIndex = 1;
        }

        MessageText.text = string.Empty;
        Pattern = AssetLoadEnum.PanoramicVideo;

        isIndesClear = isStartLoadJson;

        StartCoroutine(ienumerator_loadVideo());
    }

    IEnumerator ienumerator_loadVideo()
    {
        WWW www = new WWW(panoramic_video, wf_Video());
        yield return www;
        if (www.error == null)
        {
            Debug.Log(www.text);
            videoJson(www.text);
        }
        else
        {
            ServerExceptionManager();
        }
    }

    /// <summary>
    /// Videos use videoFileName unchanged as the content URL. Unlike the image and home lists, this
    /// handler does not restore the three-level menu.
    /// </summary>
    void videoJson(string text)
    {
        JsonData json = JsonMapper.ToObject(text);

        if (json["msg"].ToString().Trim() != "无数据")
        {
            int totalCount = json["data"].Count;

            Obj = new ObjectStore[totalCount];

            for (int i = 0; i < totalCount; i++)
            {
                string headPortrait = json["data"][i]["headUrl"].ToString();
                string userName = json["data"][i]["userName"].ToString();
                string entryTitle = json["data"][i]["title"].ToString();
                string thumbnailUrl = json["data"][i]["titlePicName"].ToString();
                string contentUrl = json["data"][i]["videoFileName"].ToString();
                string updateDate = json["data"][i]["updateDate"].ToString();
                Obj[i] = new ObjectStore(headPortrait, userName, entryTitle, thumbnailUrl, contentUrl, updateDate);
            }

            pagin.Obj = Obj;
            pagin.loadEnum = AssetLoadEnum.PanoramicVideo;
            pagin.InitItems();
        }
        else
        {
            NodataMessageManager();
        }
    }
    #endregion

    #region　我的收藏
    /// <summary>
    /// Same reset rule as the other loaders. It then requests the user's collected articles.
    /// </summary>
    public void loadCollection(bool isStartLoadJson)
    {
        if (!isStartLoadJson)
        {
            PublicVariableStorage.threeNumberIndex = 1;
        }

        MessageText.text = string.Empty;
        Pattern = AssetLoadEnum.MyCollection;
        StartCoroutine(ienumerator_Collection());
    }

    /// <summary>
    /// The request is always sent, even without a login. The userID check happens only after the
    /// reply arrives.
    /// </summary>
    IEnumerator ienumerator_Collection()
    {
        WWW www = new WWW(myFavorites, wf_Collection());
        yield return www;
        print(www.text);

        if (PublicVariableStorage.userID != string.Empty)
        {
            if (www.error == null)
            {

                JsonData json = JsonMapper.ToObject(www.text);
                // A no-data reply ends the coroutine early with yield break, after the pager has
                // been cleared and the message shown.
                if (json["msg"].ToString().Trim() == "无数据")
                {
                    NodataMessageManager();
                    yield break;
                }

                int totalCount = json["data"].Count;

                Obj = new ObjectStore[totalCount];

                for (int i = 0; i < totalCount; i++)
                {
                    string headPortrait = json["data"][i]["headUrl"].ToString();
                    string userName = json["data"][i]["userName"].ToString();
                    string entryTitle = json["data"][i]["title"].ToString();
                    string thumbnailUrl = json["data"][i]["titlePicName"].ToString();
                    string contentUrl = json["data"][i]["overViewFileName"].ToString().Replace("smallOverViewFile", "bigOverViewFile");
                    string updateDate = json["data"][i]["updateDate"].ToString();
                    Obj[i] = new ObjectStore(headPortrait, userName, entryTitle, thumbnailUrl, contentUrl, updateDate);
                    print(userName + "------------>");
                }
                // The menu index is restored before the pager is filled, the reverse of the home
                // and image handlers.
                if (PublicVariableStorage.threeNumberIndex != 1)
                {
                    switchPatt.ThreeLevelMenu_Switch(new GameObject(PublicVariableStorage.threeNumberIndex.ToString()).transform);
                }
                print("---------------------------------->" + PublicVariableStorage.threeNumberIndex);
                switchPatt.load(PublicVariableStorage.threeNumberIndex.ToString());

                pagin.Obj = Obj;
                pagin.loadEnum = AssetLoadEnum.PanoramicImage;
                pagin.InitItems();
            }
            else
            {
                ServerExceptionManager();
            }
        }
        else
        {
            MessageText.text = "您未登录";
            pagin.ClearSprite();
            follow_paging.Initialization();
            pageNumber.Initialization();
        }      
    }
    #endregion

    #region　我的关注
    /// <summary>
    /// Resets the page-number pager and clears the picture pager before the request, so an old list
    /// is not shown while it loads. It also forces the first-level menu to the focus entry and the
    /// third-level menu to "1".
    /// </summary>
    public void loadFocus(bool isStartLoadJson)
    {
        pageNumber.Initialization();
        switchPatt.FirstLevelMenu_Switch(new GameObject("MyFocus").transform);
        switchPatt.ThreeLevelMenu_Switch(new GameObject("1").transform);
        if (!isStartLoadJson)
        {
            PublicVariableStorage.threeNumberIndex = 1;
        }

        MessageText.text = string.Empty;
        Pattern = AssetLoadEnum.MyAttention;
        pagin.ClearSprite();
        StartCoroutine(ienumerator_Focus());
    }

    /// <summary>
    /// overAssetEnum is set before the request, so a byWiki started from this list tags its
    /// articles as MyAttention.
    /// </summary>
    IEnumerator ienumerator_Focus()
    {
        overAssetEnum = AssetLoadEnum.MyAttention;
        print("123");
        WWW www = new WWW(myFocus, wf_Focus());
        yield return www;
        print(www.text);

        if (PublicVariableStorage.userID != string.Empty)
        {
            if (www.error == null)
            {

                JsonData json = JsonMapper.ToObject(www.text);

                if (json["msg"].ToString().Trim() != "无数据")
                {
                    int totalCount = json["data"].Count;

                    Obj = new ObjectStore[totalCount];

                    for (int i = 0; i < totalCount; i++)
                    {
                        string wikiName = json["data"][i]["wikiName"].ToString();
                        string wikiId = json["data"][i]["wikiId"].ToString();
                        // The two-argument constructor fills only WikiID and WikiName; the article
                        // fields stay null.
                        Obj[i] = new ObjectStore(wikiId, wikiName);
                    }

                    follow_paging.Obj = Obj;
                    follow_paging.loadEnum = AssetLoadEnum.MyAttention;
                    // two_PageIndex is kept as a string and parsed here, so a non-numeric value
                    // makes int.Parse throw.
                    follow_paging.InitItems(int.Parse(PublicVariableStorage.two_PageIndex));
                }
                else
                {
                    FocusMessageManager();
                }
            }
            else
            {
                ServerExceptionManager();
            }
        }
        else
        {
            MessageText.text = "您未登录";
            pagin.ClearSprite();
            follow_paging.Initialization();
            pageNumber.Initialization();
        }        
    }
    #endregion

    #region 所有频道
    /// <summary>
    /// The only caller that sets isAllWiki to true. That makes the coroutine below go on to load
    /// the articles of the stored channel once the list arrives.
    /// </summary>
    public void loadAllWiki()
    {
        switchPatt.FirstLevelMenu_Switch(new GameObject("AllChannels").transform);
        switchPatt.ThreeLevelMenu_Switch(new GameObject("1").transform);
        MessageText.text = string.Empty;
        Pattern = AssetLoadEnum.AllWiki;
        isAllWiki = true;
        StartCoroutine(ienumerator_AllWiki());
    }

    /// <summary>
    /// Reads data.wikiList rather than a bare data array, and has no no-data branch; any reply
    /// without an error is parsed.
    /// </summary>
    IEnumerator ienumerator_AllWiki()
    {
        overAssetEnum = AssetLoadEnum.AllWiki;
        WWW www = new WWW(allWiki, wf_AllWiki());
        yield return www;
        print(www.text);

        if (www.error == null)
        {

            JsonData json = JsonMapper.ToObject(www.text);

            int totalCount = json["data"]["wikiList"].Count;

            Obj = new ObjectStore[totalCount];

            for (int i = 0; i < totalCount; i++)
            {
               
                string wikiId = json["data"]["wikiList"][i]["wikiId"].ToString();
                string wikiName = json["data"]["wikiList"][i]["wikiName"].ToString();
                Obj[i] = new ObjectStore(wikiId, wikiName);
            }

            follow_paging.Obj = Obj;
            follow_paging.loadEnum = AssetLoadEnum.AllWiki;
            print("--------------------->"+PublicVariableStorage.two_PageIndex);
            follow_paging.InitItems(int.Parse(PublicVariableStorage.two_PageIndex));
            
            // Picks the stored channel by position. For example, two_ButtonIndex "2" selects the
            // third wiki's id and also switches the second-level menu to "2". Passing false lets
            // ie_byWiki reset the third-level index to 1.
            if (isAllWiki)  
            {
                byWiki(json["data"]["wikiList"][int.Parse(PublicVariableStorage.two_ButtonIndex)]["wikiId"].ToString(), false);

                switchPatt.TwoLevelMenu_Switch(new GameObject(PublicVariableStorage.two_ButtonIndex).transform);
            }
            print("qqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqqq"+PublicVariableStorage.two_ButtonIndex);
        }
        else
        {
            ServerExceptionManager();
        }        
    }
    #endregion

    #region overViewFileName为空时加载全景漫画，不为空时则加载主页

    /// <summary>
    /// With true, filters the per-channel articles held in allWikiJsonData and shows only those
    /// that have an overview file. With false, it falls back to loading the panoramic image list.
    /// </summary>
    public void overViewFileName(bool isbool)
    {
        MessageText.text = string.Empty;
        print(allWikiJsonData);
        if (isbool)
        {					
			bool isoverViewFileName = false;   
    
			int index = 0;
			print(allWikiJsonData.ToJson());
			// The first pass only counts the entries to show, so Obj can be allocated at its exact
			// size.
			for (int i = 0; i < allWikiJsonData.Count; i++)
			{
				if (allWikiJsonData[i]["overViewFileName"].ToString().Trim() != null && allWikiJsonData[i]["overViewFileName"].ToString().Trim() != string.Empty&&allWikiJsonData[i]["overViewFileName"].ToString().Trim()!=" ")
				{
					index++;
				}
			}

			if (index > 0)
			{
				isoverViewFileName = true;
                Obj = new ObjectStore[index];
                print(index);
                int ii = 0;
                // The second pass fills Obj in order through its own counter ii. For example, 5
                // articles with 2 blank overview names give a 3-slot array filled at 0, 1, 2.
                for (int i = 0; i < allWikiJsonData.Count; i++)
                {
                    if (allWikiJsonData[i]["overViewFileName"].ToString().Trim() != null && allWikiJsonData[i]["overViewFileName"].ToString().Trim() != string.Empty && allWikiJsonData[i]["overViewFileName"].ToString().Trim() != " ") {
						string entryTitle = allWikiJsonData[i]["title"].ToString();
						string userName = allWikiJsonData[i]["userName"].ToString();
						// Articles from this endpoint carry createDate, which is stored in the
						// updateDate slot.
						string updateDate = allWikiJsonData[i]["createDate"].ToString();
						string headPortrait = allWikiJsonData[i]["headUrl"].ToString();
						string thumbnailUrl = allWikiJsonData[i]["titlePicName"].ToString();
						string contentUrl = allWikiJsonData[i]["overViewFileName"].ToString().Replace("smallOverViewFile", "bigOverViewFile");

						Obj[ii] = new ObjectStore(headPortrait, userName, entryTitle, thumbnailUrl, contentUrl, updateDate);
						ii++;
					}
				}
                //根据缓存值，刷新selectItem脚本的缓存值
			    if (PublicVariableStorage.threeNumberIndex != 1)
			    {
				    switchPatt.ThreeLevelMenu_Switch(new GameObject(PublicVariableStorage.threeNumberIndex.ToString()).transform);
			    }
                print("---------------------------------->" + PublicVariableStorage.threeNumberIndex);
			    switchPatt.load(PublicVariableStorage.threeNumberIndex.ToString());
			}

			// The flag is true exactly when at least one article passed the filter. Otherwise the
			// pager is cleared and the no-data message is shown.
			if (isoverViewFileName)
			{
				pagin.Obj = Obj;
				pagin.loadEnum = AssetLoadEnum.HomePage;
				pagin.InitItems();
			}
			else
			{
				pagin.ClearSprite();
                NodataMessageManager();
			}
		}else{
            // Passes false, so loadImage resets the third-level index to 1.
            loadImage(false);
        }
    }
    #endregion

    #region 根据Wiki来加载全景漫画　词条
    /// <summary>
    /// Stores the channel id for wf_byWiki and the index-reset flag for ie_byWiki, and sets the
    /// shared paging record to 1, before starting the request.
    /// </summary>
    public void byWiki(string str,bool bo)
    {
        MessageText.text = string.Empty;
        wikiID = str;
        isIndesClear = bo;
        PublicVariableStorage.indexPaginhRecord = 1;
        StartCoroutine(ie_byWiki());
    }

    /// <summary>
    /// Replaces allWikiJsonData with the channel's articList, then renders it through
    /// overViewFileName(true).
    /// </summary>
    IEnumerator ie_byWiki()
    {
        // Copies the last list mode, so Pattern reflects the channel list (all channels or focus)
        // that led here.
        Pattern = overAssetEnum;
        print("当前的类型----->"+Pattern);
        WWW www = new WWW(articByWiki, wf_byWiki());
        yield return www;
        if (www.error == null)
        {
            print(www.text);

            // When byWiki was called with false, the third-level index goes back to 1 before the
            // list is rendered.
            if (!isIndesClear)
            {
                PublicVariableStorage.threeNumberIndex = 1;
            }
            JsonData json = JsonMapper.ToObject(www.text);
            print(json["msg"]);
            if (json["msg"].ToString().Trim() != "无数据")
            {
                // The previous article list is cleared before the field is pointed at the new one.
                if (allWikiJsonData != null)
                { 
                    print("清除成功");   
                    allWikiJsonData.Clear(); 
                }

                allWikiJsonData = json["data"]["articList"];

                overViewFileName(true);
            }
            else
            {
                NodataMessageManager();
            }
        }
    }
    #endregion

    #region 我的作品
    /// <summary>
    /// Copies isStartLoadJson into isIndesClear and resets the third-level index on a user switch.
    /// It then requests the user's own created articles.
    /// </summary>
    public void myEntry(bool isStartLoadJson)
    {

        if (!isStartLoadJson)
        {
            PublicVariableStorage.threeNumberIndex = 1;
        }

        isIndesClear = isStartLoadJson;

        MessageText.text = string.Empty;
        StartCoroutine(ie_myEntry());
    }

    /// <summary>
    /// As with the collection, the request is sent first and the login is checked only after the
    /// reply.
    /// </summary>
    IEnumerator ie_myEntry()
    {
        Pattern = AssetLoadEnum.My;
        WWW www = new WWW(myCreation, wf_myEntry());
        yield return www;
        print(www.text);
        if (PublicVariableStorage.userID != string.Empty)
        { 
            if (www.error == null)
            {

                JsonData json = JsonMapper.ToObject(www.text);

                if (json["msg"].ToString().Trim() != "无数据")
                {

                    // The data array length sets the size of Obj. The fields are mapped like the
                    // collection handler, including the small-to-big overview path swap.
                    int totalCount = json["data"].Count;
                    print(totalCount);
                    Obj = new ObjectStore[totalCount];

                    for (int i = 0; i < totalCount; i++)
                    {
                        string headPortrait = json["data"][i]["headUrl"].ToString();
                        string userName = json["data"][i]["userName"].ToString();
                        string entryTitle = json["data"][i]["title"].ToString();
                        string thumbnailUrl = json["data"][i]["titlePicName"].ToString();
                        string contentUrl = json["data"][i]["overViewFileName"].ToString().Replace("smallOverViewFile", "bigOverViewFile");
                        string updateDate = json["data"][i]["updateDate"].ToString();
                        Obj[i] = new ObjectStore(headPortrait, userName, entryTitle, thumbnailUrl, contentUrl, updateDate);
                    }

                    pagin.Obj = Obj;
                    pagin.loadEnum = AssetLoadEnum.PanoramicImage;
                    pagin.InitItems();
                }
                else
                {
                    NodataMessageManager();
                }
            }
            else
            {
                ServerExceptionManager();
            }
        }
        else
        {
            MessageText.text = "您未登录";
            pagin.ClearSprite();
            follow_paging.Initialization();
            pageNumber.Initialization();
        }        
       
    }
    #endregion

    #region 历史数据
    /// <summary>
    /// Rebuilds the history list from the PlayerPrefs key "data". Records are separated by '|' and
    /// fields by '#', for example "h#u#t#p#c#d#VR|...". An empty or missing key clears the pager
    /// and shows the no-data message.
    /// </summary>
    public void StartLoad()
    {
        MessageText.text = string.Empty;
        Pattern = AssetLoadEnum.History;
        Debug.Log(PlayerPrefs.GetString("data"));

        if (PlayerPrefs.GetString("data") != string.Empty)
        {
            string[] arr1 = PlayerPrefs.GetString("data").Split('|');
            ObjectStore[] objs = new ObjectStore[arr1.Length];
            for (int i = 0; i < arr1.Length; i++)
            {
                string[] arr2 = arr1[i].Split('#');
                print(arr2.Length);
                for (int j = 0; j < arr2.Length; j++)
                {
                    print(arr2[j]);
                }
                // The seventh field must be the exact name of an AssetLoadEnum member. Enum.Parse
                // throws on any other text, and a record with fewer than seven fields throws on
                // the index.
                AssetLoadEnum assetLoadEnum = (AssetLoadEnum)System.Enum.Parse(typeof(AssetLoadEnum), arr2[6]);
                objs[i] = new ObjectStore(arr2[0], arr2[1], arr2[2], arr2[3], arr2[4], arr2[5], assetLoadEnum);
            }
            pagin.Obj = objs;
            pagin.loadEnum = AssetLoadEnum.History;
            pagin.InitItems();
        }
        else
        {
            pagin.ClearSprite();
            NodataMessageManager();
        }
    }
    #endregion

    #region 清除所有缓存
    /// <summary>
    /// Removes every PlayerPrefs key, including the "data" history that StartLoad reads.
    /// </summary>
    public void DeleteALL()
    {
        PlayerPrefs.DeleteAll();
    }

    #endregion

    #region 读取指定位置的JSON文件
    /// <summary>
    /// Reads the whole local JSON file under persistentDataPath. Any exception, such as a missing
    /// file, is caught: the user is shown a download hint and an empty string is returned.
    /// </summary>
    public string GetJsonString()
    {
        try
        {
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/android_u3d.json");

            print(Application.dataPath);
            string str = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return str;

        }
        catch (System.Exception)
        {

            Debug.Log("异常");
            MessageText.text = "请在示例百科中下载VR词条";
            return string.Empty;
        }
    }
    #endregion

    #region 以列表的形式加载VR指针
    //从本地读取的Json数据以列表的形式生成VR指针
    public void GetPhotos()
    {
        // An empty string from GetJsonString, whether from an empty file or a failed read, leaves
        // the pager as it is. The hint message set by GetJsonString stays visible.
        Pattern = AssetLoadEnum.VR;
        MessageText.text = string.Empty;
        string str = GetJsonString();
        print("aaaaaaaaaaaaaaaaa" + GetJsonString());

        if (str != string.Empty)
        {
            // The file is expected to be a top-level JSON array. Each element supplies title,
            // userName, creatDate, headUrl, picName and fileName.
            JsonData json = JsonMapper.ToObject(str);
            Obj = new ObjectStore[json.Count];
            for (int i = 0; i < json.Count; i++)
            {
                string entryTitle = json[i]["title"].ToString();
                string userName = json[i]["userName"].ToString();
                string createDate = json[i]["creatDate"].ToString();
                string headUrl = json[i]["headUrl"].ToString();
                string picName = json[i]["picName"].ToString();
                string fileName = json[i]["fileName"].ToString();
                // picName becomes the thumbnail and fileName the content URL, using the
                // six-argument constructor.
                Obj[i] = new ObjectStore(headUrl, userName, entryTitle, picName, fileName, createDate);
            }
            pagin.Obj = Obj;
            pagin.loadEnum = AssetLoadEnum.VR;
            pagin.InitItems();
        }
    }
    #endregion

    #region 未关注任何词条时的消息管理器
    /// <summary>
    /// Clears all three pagers and shows the no-followed-channels message.
    /// </summary>
    private void FocusMessageManager()
    {
        pagin.ClearSprite();
        pageNumber.Initialization();
        follow_paging.Initialization();
        MessageText.text = "你没有关注的类目！";
    }
    #endregion

    #region 没有任何东西
    /// <summary>
    /// Clears the picture pager and page numbers but leaves follow_paging as it is, so a channel
    /// list stays visible next to the empty-article message.
    /// </summary>
    private void NodataMessageManager()
    {
        pagin.ClearSprite();
        pageNumber.Initialization();
        Debug.Log("暂无数据");
        MessageText.text = "没有东西！";
    }
    #endregion

    #region 服务器连接失败
    /// <summary>
    /// Resets the same two pagers as the no-data case and shows the server-failure text.
    /// </summary>
    private void ServerExceptionManager()
    {
        pagin.ClearSprite();
        pageNumber.Initialization();
        Debug.Log("服务器连接异常");
        MessageText.text = "服务器开了会小差！";
    }
    #endregion
}

#region 所需要的类
/// <summary>
/// Record passed to the pagers. Article lists fill the head, user, title, thumbnail, content and
/// date fields; channel lists fill only wikiID and wikiName; history entries also carry a load
/// mode.
/// </summary>
public class ObjectStore
{

    #region
    private string headPortrait;
    private string userName;
    private string thumbnailUrl;
    private string contentUrl;
    private string entryTitle;
    private string updateDate;
     

    /// <summary>
    /// Only the seven-argument constructor sets this. Records built any other way keep the enum's
    /// default value.
    /// </summary>
    private AssetLoadEnum loadEnum;

    private string wikiName;
    private string wikiID;
    #endregion

    #region 构造函数
    /// <summary>
    /// Used by the server and local article lists. LoadEnum, WikiName and WikiID stay unset.
    /// </summary>
    public ObjectStore(string headPortrait, string userName, string entryTitle, string thumbnailUrl, string contentUrl, string updateDate)
    {
        this.headPortrait = headPortrait;
        this.userName = userName;
        this.entryTitle = entryTitle;
        this.thumbnailUrl = thumbnailUrl;
        this.contentUrl = contentUrl;
        this.updateDate = updateDate;
    }

    /// <summary>
    /// Used by StartLoad, so a history entry remembers which mode it was saved from.
    /// </summary>
    public ObjectStore(string headPortrait, string userName, string entryTitle, string thumbnailUrl, string contentUrl, string updateDate,AssetLoadEnum loadEnum)
    {
        this.headPortrait = headPortrait;
        this.userName = userName;
        this.entryTitle = entryTitle;
        this.thumbnailUrl = thumbnailUrl;
        this.contentUrl = contentUrl;
        this.updateDate = updateDate;
        this.loadEnum = loadEnum;
    }

    /// <summary>
    /// Sets only the channel name; every other field stays null.
    /// </summary>
    public ObjectStore(string wikiName)
    {
        this.wikiName = wikiName;
    }

    /// <summary>
    /// Used by the focus and all-channel lists; the article fields stay null.
    /// </summary>
    public ObjectStore(string wikiID,string wikiName)
    {
        this.wikiID = wikiID;
        this.wikiName = wikiName; 
    }
    /// <summary>
    /// Leaves contentUrl null, so ContentUrl returns null for records built this way.
    /// </summary>
    public ObjectStore(string headPortrait, string userName, string entryTitle, string thumbnailUrl, string updateDate) {
        this.headPortrait = headPortrait;
        this.userName = userName;
        this.entryTitle = entryTitle;
        this.thumbnailUrl = thumbnailUrl;
        this.updateDate = updateDate;
    }

	#endregion
	#region 属性
	/// <summary>
	/// Plain read-write wrappers over the private fields; none of them validates its value.
	/// </summary>
	public string UpdateDate
	{
		get { return updateDate; }
		set { updateDate = value; }
	}
    public string HeadPortrait
    {
        get { return headPortrait; }
        set { headPortrait = value; }
    }
    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }
    public string EntryTitle
    {
        get { return entryTitle; }
        set { entryTitle = value; }
    }
    public string ThumbnailUrl
    {
        get { return thumbnailUrl; }
        set { thumbnailUrl = value; }
    }
    public string ContentUrl
    {
        get { return contentUrl; }
        set { contentUrl = value; }
    }

    public AssetLoadEnum LoadEnum
    {
        get { return loadEnum; }
        set { loadEnum = value; }
    }

    public string WikiName
    {
        get { return wikiName; }
        set { wikiName = value; }
    }

    public string WikiID
    {
        get { return wikiID; }
        set { wikiID = value; }
    }
    #endregion
}
#endregion
