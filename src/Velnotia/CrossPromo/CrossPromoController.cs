using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


namespace Velnotia.CrossPromo
{
  public class CrossPromoController : MonoBehaviour
  {
    
	private const  String KEY_ENABLED      = "IsEnabled";
	private const  String KEY_IOS          = "-iOS";
	private const String KEY_ANDROID      = "-Android";
	private const  String KEY_APP_PREFIX   = "App";
	private const  String KEY_APP_TITLE    = "AppTitle";
	private const  String KEY_IMAGE_URL    = "IconUrl";
	private const String KEY_ID           = "Id";
    private const String KEY_FRAME_COLOR = "FrameColor";
    private const string KEY_NEW_TEXT_COLOR = "NewTextColor";
    private const string KEY_PLAY_BTN_COLOR = "PlayBtnColor";
    private const string KEY_TEXT_BTN_COLOR = "PlayBtnTextColor";
    #region API Requests

    public string DescriptorUrl;
    public GameObject PromoWindow;
    public Button PlayBtn;
    public Button OkBtn;
    public Image PromoImage;
    public Image FrameImage;
    public Image NewTextImage;
    public Image PlayBtnText;

    public static bool AdShown = false; 
    #endregion

    #region MonoBehaviour implementation

    private  class AppItem
	{
	  public AppItem()
	  {
	  }

	  public string AppTitle { get; set; }
	  public string IconUrl { get; set; }
	  public string Id { get; set; }
	}
	
	private class CrossPromoDescriptor
	{
	  public CrossPromoDescriptor()
	  {
	  }

	  public bool IsEnabled { get; set; }
	  public Color FrameColor { get; set; }
	  public Color NewTextColor { get; set; }
	  public Color PlayBtnColor { get; set; }
	  public Color PlayBtnTextColor { get; set; }
	  public AppItem App { get; set; }
	}
	public static CrossPromoController instance = null;
	CrossPromoDescriptor descriptor;

	void Awake()
    {
		instance = this;
		if (!AdShown)
		{
			if(System.DateTime.Now.Day != PlayerPrefs.GetInt("Cached_date"))
			{
			StartCoroutine(DownloadJsonDescriptor());
			}
			else
			{
			AdShown = true;
			string file_url = PlayerPrefs.GetString("Cross_Promo_App_image_URL");
			cache_image.instance.getCachedWWW(file_url);
			}
		}
    }

    #endregion
	
	 #region Download and parse logic

    public bool LogOn = true;
	
	IEnumerator DownloadJsonDescriptor()
    {
		AdShown = true;
      //make network request
      WWW www = new WWW(DescriptorUrl);
      yield return www;
      //evaluate results
      if (www.error != null)
      {
        AdShown = false;
      }
      else
      {
        yield return StartCoroutine( HandleResponse(www.text) );
        
      }
    }
    
    IEnumerator HandleResponse(string responseJson)
    {
      descriptor = ParseResponse(responseJson);
      if (descriptor.IsEnabled )
      {
        PlayerPrefs.SetString("Cross_Promo_App_image_URL", descriptor.App.IconUrl);
		PlayerPrefs.SetString("Cross_Promo_App_URL", descriptor.App.Id);
        PlayerPrefs.SetString("Cross_Promo_AppFrameColor", "" + descriptor.FrameColor);
        PlayerPrefs.SetString("Cross_Promo_App_NewTextColor", "" + descriptor.NewTextColor);
        PlayerPrefs.SetString("Cross_Promo_App_PlayBtnColor", "" + descriptor.PlayBtnColor);
        PlayerPrefs.SetString("Cross_Promo_App_PlayBtnTextColor", "" + descriptor.PlayBtnTextColor);

        cache_image.instance.getCachedWWW(descriptor.App.IconUrl);
               
      }
      yield return null;
    }

	#endregion
	#region change string to color value


	Color stringToColor(string s)
	{
		string a = s.Substring(5, 26);
		string[] tempArray = a.Split(new string[] { "," }, System.StringSplitOptions.None);
		float r = float.Parse(tempArray[0]);
		float g = float.Parse(tempArray[1]);
		float b = float.Parse(tempArray[2]);
		float alpha = 1.0f;
		return new Color(r, g, b, alpha);
	}
	#endregion



	 public void show_cross_promo_Add(Sprite img)
    {
		PlayerPrefs.SetInt("Cached_date", DateTime.Now.Day);

		PromoWindow.SetActive(true);
		PromoImage.sprite = img;
		FrameImage.color = stringToColor(PlayerPrefs.GetString("Cross_Promo_AppFrameColor"));
		NewTextImage.color = stringToColor(PlayerPrefs.GetString("Cross_Promo_App_NewTextColor"));
		PlayBtn.image.color = stringToColor(PlayerPrefs.GetString("Cross_Promo_App_PlayBtnColor"));
		PlayBtnText.color = stringToColor(PlayerPrefs.GetString("Cross_Promo_App_PlayBtnTextColor"));
    }
	 #region JSON parsing

    private CrossPromoDescriptor ParseResponse(string json)
    {
      var descriptorPlatformKey = KEY_ANDROID;
#if UNITY_IPHONE
      descriptorPlatformKey = KEY_IOS;
#endif

      var descriptor = new CrossPromoDescriptor();
      var node = SimpleJSON.JSON.Parse(json);
      descriptor.IsEnabled = node[ KEY_ENABLED ].AsBool;
      var keyApp = KEY_APP_PREFIX + descriptorPlatformKey;
      descriptor.App = parseItem(node[keyApp]);
      descriptor.FrameColor = Utils.HexStrToColor(node[KEY_FRAME_COLOR]);
      descriptor.NewTextColor = Utils.HexStrToColor(node[KEY_NEW_TEXT_COLOR]);
      descriptor.PlayBtnColor = Utils.HexStrToColor(node[KEY_PLAY_BTN_COLOR]);
      descriptor.PlayBtnTextColor = Utils.HexStrToColor(node[KEY_TEXT_BTN_COLOR]);

      return descriptor;
    }
	
	private static AppItem parseItem( SimpleJSON.JSONNode node )
	{
	  return new AppItem
	  {
		AppTitle = node[ KEY_APP_TITLE ], IconUrl = node[ KEY_IMAGE_URL ], Id = node[ KEY_ID ]
	  };
	}
	public void on_play_btn_click()
    {
        // redirect when play button is clicked :
        var product_url = PlayerPrefs.GetString("Cross_Promo_App_URL");
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + product_url);
    }

    #region Download image

    IEnumerator downloadImage(string url)
    {
      WWW www = new WWW( url );
      yield return www;
      if ( www.error != null )
      {
        yield return false;
      }
      else
      {
        File.WriteAllBytes( Utils.GetImagePath(), www.bytes );
        yield return true;
      }
    }
    #endregion

    private UnityEngine.Events.UnityAction getBtnAction(string id)
	{
	  return () =>
			 {
			   var url = "http://promo-developer.example";
#if UNITY_ANDROID
			   url = "market://details?id=" + id;
#elif UNITY_IPHONE
		url = "itms-apps://itunes.apple.com/app/id";
#endif
			   Application.OpenURL(url);
			 };
	}
	#endregion

	 #region Boilerplate

    private class CoroutineWithData
    {
      public CoroutineWithData( MonoBehaviour owner, IEnumerator target )
      {
        this.target = target;
        coroutine = owner.StartCoroutine( Run() );
      }

      public Coroutine coroutine { get; private set; }
      public object result;
      private IEnumerator target;

      private IEnumerator Run()
      {
        while ( target.MoveNext() )
        {
          result = target.Current;
          yield return result;
        }
      }
    }
    #endregion
  }
}
