using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Velnotia.CrossPromo
{
    public class CrossPromoControllerNew : MonoBehaviour
    {

        private const String KEY_ENABLED = "IsEnabled";
        private const String KEY_IOS = "-iOS";
        private const String KEY_ANDROID = "-Android";
        private const String KEY_APP_PREFIX = "App";
        private const String KEY_APP_TITLE = "AppTitle";
        private const String KEY_IMAGE_URL = "IconUrl";
        private const String KEY_ID = "Id";
        private const String KEY_FRAME_COLOR = "FrameColor";
        private const string KEY_NEW_TEXT_COLOR = "NewTextColor";
        private const string KEY_PLAY_BTN_COLOR = "PlayBtnColor";
        private const string KEY_TEXT_BTN_COLOR = "PlayBtnTextColor";
        #region API Requests

        public string DescriptorUrl;
        public string UTM_Tracker;
        public GameObject PromoWindow;
        public Button PlayBtn;
        public Button OkBtn;
        public Image PromoImage;
        public Image FrameImage;
        public Image NewTextImage;
        public Image PlayBtnText;
        public bool delete_file;
        public static bool AdShown = false;
        #endregion

        #region MonoBehaviour implementation

        private class AppItem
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

        private class CoroutineWithData
        {
            public CoroutineWithData(MonoBehaviour owner, IEnumerator target)
            {
                this.target = target;
                coroutine = owner.StartCoroutine(Run());
            }

            public Coroutine coroutine { get; private set; }
            public object result;
            private IEnumerator target;

            private IEnumerator Run()
            {
                while (target.MoveNext())
                {
                    result = target.Current;
                    yield return result;
                }
            }
        }

        AppItem appit;
        CrossPromoDescriptor descriptor;
        void Awake()
        {
            if (delete_file)
            {
                File.Delete(Utils.GetImagePath());
            }
            if (!AdShown)
            {
                bool fileExists = File_Exist(Utils.GetImagePath());

                if (fileExists)
                {
                    if (file_last_write_time(Utils.GetImagePath()) >= 24)
                    {
                        File.Delete(Utils.GetImagePath());
                        StartCoroutine(DownloadJsonDescriptor());
                    }
                    else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
                            || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                    {
                        show_cross_promo_Add();
                    }

                }
                else
                {
                    StartCoroutine(DownloadJsonDescriptor());
                }
            }
        }

        public bool IsAppInstalled(string bundleID)
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

            Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject launchIntent = null;
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
            }
            catch (Exception ex)
            {
                
                Debug.Log("exception" + ex.Message);
            }

            if (launchIntent == null)
                return false;
            else
                return true;
        }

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
                Debug.LogError("HandleResponse");
                yield return StartCoroutine(HandleResponse(www.text));
            }
        }

        IEnumerator HandleResponse(string responseJson)
        {
            descriptor = ParseResponse(responseJson);
            if (descriptor.IsEnabled)
            {
                PlayerPrefs.SetString("Cross_Promo_App_URL", descriptor.App.Id);
                PlayerPrefs.SetString("Cross_Promo_AppFrameColor", "" + descriptor.FrameColor);
                PlayerPrefs.SetString("Cross_Promo_App_NewTextColor", "" + descriptor.NewTextColor);
                PlayerPrefs.SetString("Cross_Promo_App_PlayBtnColor", "" + descriptor.PlayBtnColor);
                PlayerPrefs.SetString("Cross_Promo_App_PlayBtnTextColor", "" + descriptor.PlayBtnTextColor);
                CoroutineWithData cd = new CoroutineWithData(this, downloadImage(descriptor.App.IconUrl));
                yield return cd.coroutine;
                if ((bool)cd.result)
                    show_cross_promo_Add();

            }

            yield return null;
        }


        IEnumerator downloadImage(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("CrossPromo: WWW error: If " + www.error);
                yield return false;
            }
            else
            {
                Debug.LogError("CrossPromo: WWW error: Else " + www.error);
                File.WriteAllBytes(Utils.GetImagePath(), www.bytes);
                yield return true;
            }
        }

        #endregion



        public void show_cross_promo_Add()
        {

            if (!IsAppInstalled(PlayerPrefs.GetString("Cross_Promo_App_URL")))
            {
                AdShown = true;
                PromoWindow.SetActive(true);
            }
            PromoImage.sprite = Utils.GetPromoSprite();
            FrameImage.color = stringToColor(PlayerPrefs.GetString("Cross_Promo_AppFrameColor"));
            NewTextImage.color = stringToColor(PlayerPrefs.GetString("Cross_Promo_App_NewTextColor"));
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
            descriptor.IsEnabled = node[KEY_ENABLED].AsBool;
            var keyApp = KEY_APP_PREFIX + descriptorPlatformKey;
            descriptor.App = parseItem(node[keyApp]);
            descriptor.FrameColor = Utils.HexStrToColor(node[KEY_FRAME_COLOR]);
            descriptor.NewTextColor = Utils.HexStrToColor(node[KEY_NEW_TEXT_COLOR]);
            descriptor.PlayBtnColor = Utils.HexStrToColor(node[KEY_PLAY_BTN_COLOR]);
            descriptor.PlayBtnTextColor = Utils.HexStrToColor(node[KEY_TEXT_BTN_COLOR]);

            return descriptor;
        }

        private static AppItem parseItem(SimpleJSON.JSONNode node)
        {
            return new AppItem
            {
                AppTitle = node[KEY_APP_TITLE],
                IconUrl = node[KEY_IMAGE_URL],
                Id = node[KEY_ID]
            };
        }

        private bool File_Exist(string path)
        {
            return File.Exists(path);
        }

        private double file_last_write_time(string path)
        {
            DateTime fileLastWriteTimeUtc = File.GetLastWriteTimeUtc(path);
            DateTime now = DateTime.UtcNow;
            return now.Subtract(fileLastWriteTimeUtc).TotalHours;
        }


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

        public void on_play_btn_click()
        {
            PromoWindow.SetActive(false);
            var product_url = PlayerPrefs.GetString("Cross_Promo_App_URL");
            Debug.LogError("id :::::: " + product_url);
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + product_url + UTM_Tracker);
        }

        public void OnCloseButtonClick()
        {
            PromoWindow.SetActive(false);
        }
        #endregion
    }
}
