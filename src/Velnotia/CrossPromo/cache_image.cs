using System.Collections;
using System.IO;
using UnityEngine;

namespace Velnotia.CrossPromo
{
    /// <summary>
    /// Keeps each promo icon in a file of its own, downloaded once, and hands it to the promo window.
    /// </summary>
    public class cache_image : MonoBehaviour
    {
        public static cache_image instance;

        void Awake()
        {
            instance = this;
        }

        public void getCachedWWW(string url)
        {
            StartCoroutine(LoadImage(url));
        }

        IEnumerator LoadImage(string url)
        {
            string path = Path.Combine(Application.persistentDataPath, Path.GetFileName(url));
            if (!File.Exists(path))
            {
                WWW www = new WWW(url);
                yield return www;
                if (www.error != null)
                {
                    yield break;
                }
                File.WriteAllBytes(path, www.bytes);
            }
            CrossPromoController.instance.show_cross_promo_Add(Utils.GetPromoSprite(path));
        }
    }
}
