/*
 * Gives scene singletons a shared Instance, and holds the result screen's gold rewards and the
 * fail screen's revive.
 */
using UnityEngine;

namespace HyperCasual
{
    //场景里的单例：Awake 时记下，否则查找
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                // The ! test uses Unity's null check, so a destroyed instance is looked up again;
                // with none in the scene, Instance is null.
                if (!instance)
                {
                    instance = (T)FindObjectOfType(typeof(T));
                }
                return instance;
            }
        }

        /// <summary>
        /// The latest Awake wins; a subclass that overrides Awake must call base for this to
        /// happen.
        /// </summary>
        protected virtual void Awake()
        {
            instance = this as T;
        }
    }

    //结算界面：本关金币按倍数加到总金币
    public class ResultUI : SingletonMonoBehaviour<ResultUI>
    {
        public int gold;
        public GameObject giftButton;

        public void Doublegoldcoins()
        {
            AddGold(gold * 2);
        }

        public void Fivegoldcoins()
        {
            AddGold(gold * 5);
        }

        public void SetGold()
        {
            AddGold(gold);
        }

        public void SetGiftButton(bool value)
        {
            giftButton.SetActive(value);
        }

        private void AddGold(int value)
        {
            // Adds to the saved total under Gold, starting from 0 if it is unset: with gold 30,
            // Doublegoldcoins adds 60 and Fivegoldcoins adds 150.
            PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold", 0) + value);
        }
    }

    //失败界面：复活
    public class TitleUI : SingletonMonoBehaviour<TitleUI>
    {
        public void isAdReady()
        {
            ADManager.Instance.IsAdReady(PayManager.PlaqueAd);
        }

        //看完视频复活：关闭失败面板，游戏继续
        public void OpenVideo()
        {
            gameObject.SetActive(false);
        }
    }
}
