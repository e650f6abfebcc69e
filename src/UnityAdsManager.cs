/*
 * Plays one Unity Ads video at a time and runs the caller's callback only when the video is
 * watched to the end. PlayAd refuses while isLoading is set or ads are unsupported, otherwise
 * stores the callback and starts _PlayAd, which waits for the zone to become ready and shows it
 * with HandleShowResult as the result handler. isLoading is cleared on timeout and on every
 * result, letting the next PlayAd through.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAdsManager : Talmeria.Up.Singleton<UnityAdsManager>
{
    public delegate void Callback();//コールバックの型を作る

    public bool isLoading { get; private set; }//広告ロード中判定（ロード中は次から次に呼ぶなという判定する）

    /// <summary>
    /// Callback that HandleShowResult invokes; overwritten by each accepted PlayAd.
    /// </summary>
    Callback endedEvent;

    void Start()
    {
        isLoading = false;
    }
    public bool IsSupported()
    {
        return Advertisement.isSupported;
    }
    public void PlayAd(Callback callback, string zone="rewardedVideo")
    {
        // A call while another ad is pending, or on an unsupported platform, is dropped and its
        // callback never runs.
        if (isLoading || !IsSupported())
        {
            Debug.Log("Play ad : "+  isLoading + " : " + IsSupported());
            return;//ロード中またはサポートされていない場合は何もしない
        }
        else
        {
            Debug.Log("Play ad : play");
        }

        isLoading = true;
        endedEvent = callback;
        StartCoroutine(_PlayAd(callback, zone));
    }
    IEnumerator _PlayAd(Callback callback, string zone="rewardedVideo")
    {
        // An empty zone is passed to IsReady and Show as null.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        var options = new ShowOptions
        {
            resultCallback = HandleShowResult//呼ばれた時のハンドルを設定しておく
        };

        //タイムアウト判定用の時間計測始まり
        float timeOutCheck = Time.time;
        while (!Advertisement.IsReady(zone))//動画の準備が出来るのを待つ
        {
            yield return null;
            // Started at 10.0 s, the wait gives up on the first frame past 15.0 s without showing
            // anything or calling the callback.
            if (timeOutCheck + 5.0f < Time.time)//タイムアウト処理
            {
                isLoading = false;//ロード中フラグを解除してから終わる
                Debug.Log("unity ads TimeOut");
                yield break;
            }
        }
        Advertisement.Show(zone, options);//動画を再生
    }
    //広告視聴後の結果ハンドラ
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                isLoading = false;//ロード中フラグを解除してから
                // Runs only for Finished, so PlayAd's callback must be non-null; skipped and
                // failed views clear the flag without it.
                endedEvent();//表示終了後にコールバックを呼ぶ
                break;
            
            case ShowResult.Skipped:
                Debug.Log("unity ads skipped");
                isLoading = false;//ロードフラグだけ解除
                break;

            case ShowResult.Failed:
                Debug.Log("unity ads fail");
                isLoading = false;//ロードフラグだけ解除
                break;
        }
    }
}
