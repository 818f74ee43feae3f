/*
 * Captures the screen, saves it as a PNG in persistent storage and opens ShareSDK's share editor
 * with per-platform content built around that image and a randomly picked share text. Start points
 * the ShareSDK component's auth, share and user-info callbacks at this object. Only the share
 * callback raises the shareSucceed or shareFaild events, so other components can react to a
 * share's outcome. OnClickShareButton starts the capture coroutine, which calls GetContent to
 * assemble the content before opening the editor.
 */
using cn.sharesdk.unity3d;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class ShareSDKManager : MonoBehaviour {

	/// <summary>
	/// Fetched from the same GameObject in Start; OnScreenCapture relies on it having been set.
	/// </summary>
	private ShareSDK ssdk;

    public UnityEvent shareSucceed;
    public UnityEvent shareFaild;
    public GameObject shareButton;

    void Start ()
    {
        ssdk = this.GetComponent<ShareSDK>();
        // The handlers are assigned as delegates, so ShareSDK calls back into this object when
        // each request completes.
        ssdk.authHandler = AuthResultHandler;
        ssdk.shareHandler = ShareResultHandler;
        ssdk.showUserHandler = GetUserInfoResultHandler;
	}

    public void OnClickShareButton()
    {
        StartCoroutine(OnScreenCapture());
        
    }

    /// <summary>
    /// Delays one second and then starts the same capture-and-share coroutine that
    /// OnClickShareButton starts.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(OnScreenCapture());
    }

    /// <summary>
    /// Success logs the result as JSON, fires shareSucceed and reports the platform to
    /// GM.Instance.LogEvent_ShareSuccess. Fail and Cancel both fire shareFaild, so its listeners
    /// cannot tell them apart. Any other state does nothing.
    /// </summary>
    void ShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			print ("[ShareSDK]share result :");
			print (MiniJSON.jsonEncode(result));
            shareSucceed.Invoke();
            GM.Instance.LogEvent_ShareSuccess(type);
        }
		else if (state == ResponseState.Fail)
		{
			// On failure the result table carries "stack" and "msg" entries, and both are joined
			// into the log line.
			print ("[ShareSDK]fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
            shareFaild.Invoke();
        }
		else if (state == ResponseState.Cancel) 
		{
            print ("[ShareSDK]cancel !");
            shareFaild.Invoke();
        }
	}


	/// <summary>
	/// Authorization results are only logged and raise no events.
	/// </summary>
	void AuthResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			print ("[ShareSDK]authorize success !");
		}
		else if (state == ResponseState.Fail)
		{
			print ("[ShareSDK]fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("[ShareSDK]cancel !");
		}
	}

	/// <summary>
	/// User-info results are only logged; nothing else here reads them.
	/// </summary>
	void GetUserInfoResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			print ("[ShareSDK]get user info result :");
			print (MiniJSON.jsonEncode(result));
		}
		else if (state == ResponseState.Fail)
		{
			print ("[ShareSDK]fail! throwable stack = " + result ["stack"] + "; error msg = " + result ["msg"]);
		}
		else if (state == ResponseState.Cancel) 
		{
			print ("[ShareSDK]cancel !");
		}
	}


   /// <summary>
   /// Builds one ShareContent and attaches a separate override to it for each platform with
   /// SetShareContentCustomize, because each target takes a different mix of title, text, link and
   /// image. The outer object gets no title, text or image of its own here.
   /// </summary>
   public ShareContent GetContent(string imagePath,string shareText)
   {
        Debug.Log("[ShareSDK]Set Content");

        ShareContent content = new ShareContent();
        // The store page link that most platforms below receive, either as a URL field or appended
        // to the text.
        string url = "https://play.google.com/store/apps/details?id=com.shooter.game.tank.fireup.war";
        #region Mail分享内容
        ShareContent mailContent = new ShareContent();
        mailContent.SetTitle("Tank Force!!!!!!!!");
        mailContent.SetText(shareText);
        mailContent.SetUrl(url);
        mailContent.SetImagePath(imagePath);
        content.SetShareContentCustomize(PlatformType.Mail, mailContent);
        #endregion
        #region SMS分享内容
        // SMS puts the share text in the title and the link in the body, unlike Mail, which uses a
        // fixed title and a separate URL.
        ShareContent smsContent = new ShareContent();
        smsContent.SetTitle(shareText);
        smsContent.SetText(url);
        smsContent.SetImagePath(imagePath);
        content.SetShareContentCustomize(PlatformType.SMS, smsContent);
        #endregion
        #region Tumblr分享内容
        ShareContent tumblrShareContent = new ShareContent();
        tumblrShareContent.SetTitle("Tank Force!!!!!!!!");
        tumblrShareContent.SetText(shareText);
        tumblrShareContent.SetUrl(url);
        tumblrShareContent.SetImagePath(imagePath);
        content.SetShareContentCustomize(PlatformType.Tumblr, tumblrShareContent);
        #endregion
        #region faceBook分享内容
        // Facebook receives only the link, shared as a webpage, without the screenshot or share
        // text.
        ShareContent faceBookShareContent = new ShareContent();
        faceBookShareContent.SetUrl(url);
        faceBookShareContent.SetShareType(ContentType.Webpage);
        content.SetShareContentCustomize(PlatformType.Facebook, faceBookShareContent);
        #endregion
        #region twitter分享内容
        ShareContent twitterShareContent = new ShareContent();
        // Twitter and Instagram get no separate URL field, so the link follows the share text
        // after a newline.
        twitterShareContent.SetText(shareText + "\n"  + url);
        twitterShareContent.SetImagePath(imagePath);
        content.SetShareContentCustomize(PlatformType.Twitter, twitterShareContent);
        #endregion
        #region Instagram分享内容
        ShareContent instagramShareContent = new ShareContent();
        instagramShareContent.SetText(shareText + "\n" +url);
        instagramShareContent.SetImagePath(imagePath);
        content.SetShareContentCustomize(PlatformType.Instagram, instagramShareContent);
        #endregion
        #region Line分享内容
        ShareContent lineShareContent = new ShareContent();
        lineShareContent.SetText(url);
        content.SetShareContentCustomize(PlatformType.Line, lineShareContent);
        #endregion
        #region KakaoStory分享内容
        ShareContent kakaoStoryShareContent = new ShareContent();
        kakaoStoryShareContent.SetImagePath(imagePath);
        kakaoStoryShareContent.SetTitle(shareText);
        kakaoStoryShareContent.SetText(url);
        content.SetShareContentCustomize(PlatformType.KakaoStory, kakaoStoryShareContent);
        #endregion
        // Hidden platforms are passed as the string form of the PlatformType's integer value; this
        // removes KakaoTalk from the share menu.
        string[] hidePlatform = { ((int)PlatformType.KakaoTalk).ToString() };
        content.SetHidePlatforms(hidePlatform);
        #region WhatsApp分享内容
        ShareContent whatsAppShareContent = new ShareContent();
        whatsAppShareContent.SetText(url);
        whatsAppShareContent.SetImagePath(imagePath);
        content.SetShareContentCustomize(PlatformType.WhatsApp, whatsAppShareContent);
        #endregion
        Debug.Log("[ShareSDK]Set Content End");
        return content;

  }

     //开始截屏
    IEnumerator OnScreenCapture()
    {
        // Waiting for end of frame lets rendering finish before ReadPixels copies the screen;
        // reading earlier can capture a half-drawn frame. The texture is screen-sized, so a
        // 1080x1920 screen gives a 1080x1920 image read from the origin.
        yield return new WaitForEndOfFrame();
        Texture2D bg = new Texture2D(Screen.width, Screen.height);
        bg.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        bg.Apply();
        //将图片字节流保存到byte数组  
        byte[] bytes = bg.EncodeToPNG();
        // Only the PNG bytes are needed from here on, and Unity textures are released only when
        // destroyed explicitly.
        Destroy(bg);
        string auth = "The Best Tank Shooter";
        string authNew = "The most amazing tank shooter";
        // The coin strings embed GM.Instance.sumCoin at capture time; with six candidates in
        // authString, each one is picked with equal chance.
        string shareGameSucceed = "在《坦克总动员》获得" + GM.Instance.sumCoin +"枚金币！";
        string level5Share = "我在《坦克总动员》获得" + GM.Instance.sumCoin + "枚金币！";
        string level10Share = "我在《坦克总动员》获得" + GM.Instance.sumCoin + "枚金币！";
        string level15Share = "在《坦克总动员》最终胜利！";

        List<string> authString = new List<string> { auth, authNew, shareGameSucceed, level5Share, level10Share, level15Share };

        //保存图片
        string imgPath = "/jieping.png";
        // The same file name is overwritten on every share, and its full path is what each
        // platform's content points to.
        File.WriteAllBytes(Application.persistentDataPath + imgPath, bytes);

        // Random.Range with int arguments excludes the upper bound, so with six entries it returns
        // 0 to 5 and stays inside the list.
        string shareText = authString[Random.Range(0,authString.Count)];
        ShareContent content = GetContent(Application.persistentDataPath + imgPath, shareText);
        string caption = "分享截图";

        // Opens the editor with WeChat as the platform argument and the assembled content; the
        // outcome arrives later through ShareResultHandler.
        ssdk.ShowShareContentEditor
          (PlatformType.WeChat,
          content,
        caption);
    }
}
