/*
 * Drives a video view through the SDK wrapper dordarelSdk and keeps two Unity UI sets, one for
 * each screen orientation, in step with it. Public calls such as PlayStartProc, PlayStart, Pause,
 * Resume and PlayStop move the VideoStatus state machine and call the wrapper. The private
 * handlers take the player's events as strings and advance the same status: SDK ready starts the
 * download, init complete gives InitVideoDone, ready-to-play gives Playing, and buffering or
 * seeking passes through Buffering. Each status change made through the VideoStatus setter raises
 * OnChangeStatus. rotation_ picks the UI set in use, and coroutines handle the seek cooldown, the
 * retry delay, orientation resizing and the buffering timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class VideoPlayerPlugin : MonoBehaviour
{
    /// <summary>
    /// Number of player errors tolerated before OnPlayError is raised; InitializeVideo and the
    /// give-up branch of OnPlayerDidError both reset retryCount_ to this value.
    /// </summary>
    private const int MaxRetryCount        = 5;
    private const float BufferingTimeOutSeconds = 30;//タイムアウト時間（バッファリング中に反応がなくなったとき）
    /// <summary>
    /// Created and initialized in Start; every player call in this class goes through it.
    /// </summary>
    private DordarelSdkWrapper dordarelSdk;

    /// <summary>
    /// 動作検証用のデバッグボタン用
    /// </summary>
    public Transform DebugMenu;

    // コンテンツの再生時間（秒）
    private float movieDuration = 0;

	/// <summary>
	/// Handle of the pending seekEnable coroutine, kept so the next slider release can stop the
	/// previous cooldown before it unlocks the slider.
	/// </summary>
	private Coroutine buttonCoroutine;
    /// <summary>
    /// Seekをしているかどうか
    /// </summary>
    private bool isSeekSafenet;
    /// <summary>
    /// ビデオの準備ができているかどうか（シークバーの制御で使用）
    /// </summary>
    private bool isVideoReady;
    /// <summary>
    /// シークバー制御の無効化
    /// </summary>
    public static bool disableScriptSeekBar = false;

    /// <summary>
    /// スクリーンの向きの種別
    /// </summary>
    private enum RotationMode {
        Portrait,
        Landscape,
    }

    /// <summary>
    /// プレイヤーUIの表示設定
    /// </summary>
    [Serializable]
    private class VideoPlayerUI
    {
        public RawImage rawImage;
        public Button initButton;
        public Slider slider;
        public Text TimeText;
        public Text loadingText;
        public Button pauseButton;

        /// <summary>
        /// Carries the shown state of the other orientation's set into this one, so rotating keeps
        /// texture, button states, slider position and loading text; TimeText is not copied.
        /// rawImage may be null on either side, but the other copied fields must be assigned on
        /// both.
        /// </summary>
        public void Copy(VideoPlayerUI other)
        {
            if (this.rawImage != null && other.rawImage != null)
                this.rawImage.texture = other.rawImage.texture;
            this.initButton.interactable  = other.initButton.interactable;
            this.slider.value             = other.slider.value;
            this.loadingText.text         = other.loadingText.text;
            this.pauseButton.interactable = other.pauseButton.interactable;
        }
    }
    /// <summary>
    /// Chooses the set GetUserInterfaceController returns: Portrait gives portraitUI_, any other
    /// value gives landscapeUI_.
    /// </summary>
    private RotationMode rotation_;

    // シークバーをドラッグ中か
    private bool sliderTouchDown_ = false;
    /// <summary>
    /// Its height times fullScreenCanvas_'s scale factor is the bottom inset of the landscape view
    /// in CalculateViewSize.
    /// </summary>
    [SerializeField]
    private RectTransform fullScreenSizeTransform_;

    /// <summary>
    /// Active only in landscape; OnPushChangeOrientation turns it on and off.
    /// </summary>
    [SerializeField]
    private Canvas fullScreenCanvas_;

    /// <summary>
    /// UIの状態をタテヨコで保存
    /// </summary>
    [SerializeField]
    private VideoPlayerUI portraitUI_ = new VideoPlayerUI();

    [SerializeField]
    private VideoPlayerUI landscapeUI_ = new VideoPlayerUI();

    /// <summary>
    /// True while a buffering episode is watched; buffering end, DestroyVideo or the error dialog's
    /// second action clear it, which lets BufferingUpdate stop.
    /// </summary>
    private bool bufferingTimeoutCheck_;

    /// <summary>
    ///　プレイヤーの状態
    /// </summary>
    public enum Status
    {
        UnInitialized,
        InitVideo,
        InitVideoDone,
        DownloadVideo,
        DownloadVideoDone,
        Playing,
        Paused,
        PlayFinished,
        DestoyVideo,
        Buffering
    }
    /// <summary>
    /// 準備完了
    /// </summary>
    public bool Ready;

    /// <summary>
    /// Replaced by PlayStartProc and read by OnDordarelSdkReady, including on retries, to request
    /// the download.
    /// </summary>
    public DordarelCryptoKey dordarelCryptoKey = new DordarelCryptoKey();

    /// <summary>
    /// 再生終了
    /// </summary>
    public Action OnPlayFinished;

    /// <summary>
    /// 再生エラー
    /// </summary>
    public Action<Action, Action> OnPlayError;

    /// <summary>
    /// 再生状態の変化
    /// </summary>
    public Action<Status, Status> OnChangeStatus;

    /// <summary>
    /// Retries left for OnPlayerDidError, counting down from MaxRetryCount.
    /// </summary>
    private int retryCount_;

    /// <summary>
    /// Static, so all player instances share one label table.
    /// </summary>
    public static Dictionary<Status, string> StatusText = new Dictionary<Status, string>()
    {
        { Status.UnInitialized,     "-" },
        { Status.InitVideo,         "初期化中" },
        { Status.InitVideoDone,     "初期化完了" },
        { Status.DownloadVideo,     "ダウンロード中" },
        { Status.DownloadVideoDone, "ダウンロード完了" },
        { Status.Playing,           "再生中" },
        { Status.Paused,            "一時停止中" },
        { Status.PlayFinished,      "再生終了" },
        { Status.DestoyVideo,       "終了" }
    };

    private Status status_          = Status.UnInitialized;    // ステータス
    /// <summary>
    /// Status saved just before a seek or buffering switches to Buffering; seekEnable reports it to
    /// OnChangeStatus as the restored status.
    /// </summary>
    private Status VideoStatusBuckup = Status.UnInitialized;

    /// <summary>
    /// Runs before Start. InitializeVideo passes this name to CreateVideoView. ResetSeekBar zeroes
    /// and locks both sliders until OnKeyEnable unlocks them.
    /// </summary>
    protected void Awake()
    {
        this.name = "VideoPlayer";
        rotation_ = RotationMode.Portrait;
        ResetSeekBar();
    }

    private void Start()
    {
         this.dordarelSdk = new DordarelSdkWrapper();
         this.dordarelSdk.Initialize();

        ////////////////////////////////////////////////////////////////
        // 使用不可なボタンを初期化
        ////////////////////////////////////////////////////////////////
        this.Ready = true;
        // Only the current, portrait, set is changed here; the landscape set receives these values
        // through Copy when the screen rotates.
        VideoPlayerUI ui = this.GetUserInterfaceController();
        ui.loadingText.gameObject.SetActive(false);
        ui.pauseButton.interactable = false;
        this.sliderTouchDown_ = false;
    }

    public Action<float> OnChangePosition;

    protected void OnDestroy()
    {
		// Tears down the view and forces portrait. The final UnInitialized assignment notifies
		// listeners unless the status already was UnInitialized.
		this.dordarelSdk.DestroyVideoView();

        ////////////////////////////////////////////////////////////////
        // 終了時に縦画面に戻す
        ////////////////////////////////////////////////////////////////
        Screen.orientation = ScreenOrientation.Portrait;

        VideoStatus = Status.UnInitialized;
    }

    /// <summary>
    /// 動画のステータス
    /// </summary>
    public Status VideoStatus
    {
        get
        {
            return this.status_;
        }
        // Listeners get (old, new) only when the value changes; assigning the same status again
        // raises nothing.
        set
        {
            Status Buckup = this.status_;
            this.status_ = value;

            if (Buckup != this.status_)
            {
                if (null != this.OnChangeStatus) this.OnChangeStatus(Buckup, this.status_);
            }
        }
    }

    /// <summary>
    /// 一時停止
    /// </summary>
    public void Pause()
    {
        // Acts only in Playing and only when the SDK reports playback; from Buffering or any other
        // state it just logs a warning.
        if (this.VideoStatus == Status.Playing)
        {
            if (this.dordarelSdk.IsPlaying())
            {
                this.dordarelSdk.Pause();
                this.VideoStatus = Status.Paused;
            }
        }
        else
        {
            Debug.LogWarning("Play中でないのにPuaseが呼ばれた");
        }
    }

    /// <summary>
    /// 再開
    /// </summary>
    public void Resume()
    {
        // Only from Paused, and only when the SDK is not already playing, it restarts and returns
        // to Playing; other states are ignored without a log.
        if (this.VideoStatus == Status.Paused)
        {
            if (!this.dordarelSdk.IsPlaying())
            {
                this.dordarelSdk.Restart();
                this.VideoStatus = Status.Playing;
            }
        }
    }

    /// <summary>
    /// シークバーを初期化
    /// </summary>
    public void ResetSeekBar()
    {
        this.portraitUI_.slider.value = 0;
        this.landscapeUI_.slider.value = 0;
        OnKeyDisable();
    }

    /// <summary>
    /// 動画の再生準備
    /// </summary>
    /// <param name="autoplay"></param>
    /// <returns></returns>
    public IEnumerator PlayStartProc(DordarelCryptoKey cryptoKey, bool autoplay)
    {
        // The key is stored before the early exits, so even a call made while Playing or Paused
        // replaces the key used by later downloads and retries.
        dordarelCryptoKey = cryptoKey;
        if (this.VideoStatus == Status.Playing)
        {
            yield break;
        }

        if (this.VideoStatus == Status.Paused)
        {
            yield break;
        }

        // Initial states go straight to initialization. Any other state first waits for a settled
        // state, then tears the old video down and waits for UnInitialized before creating a new
        // view. A view that reaches InitVideoDone meanwhile is kept and played.
        if (
            ( this.VideoStatus == Status.UnInitialized ) ||
            ( this.VideoStatus == Status.InitVideo ) ||
            ( this.VideoStatus == Status.InitVideoDone )
        )
        {

        }
        else
        {
            while (
                (this.VideoStatus != Status.Playing) &&
                (this.VideoStatus != Status.Paused) &&
                (this.VideoStatus != Status.DestoyVideo) &&
                (this.VideoStatus != Status.UnInitialized) &&
                (this.VideoStatus != Status.PlayFinished) &&
                (this.VideoStatus != Status.InitVideoDone)
               )
            {
                yield return null;
            }

            if (
                (this.VideoStatus == Status.Playing) ||
                (this.VideoStatus == Status.Paused) ||
                (this.VideoStatus == Status.PlayFinished) ||
                (this.VideoStatus == Status.Buffering)
              )
            {
                this.DestroyVideo();

                while (this.VideoStatus != Status.UnInitialized)
                {
                    yield return null;
                }
            }
        }

        // When the wait above ended in InitVideoDone, that view is reused instead of creating
        // another.
        if (this.VideoStatus != Status.InitVideoDone)
            this.InitializeVideo();

        // Released when OnInitVodComplete sets InitVideoDone; until that event arrives the
        // coroutine keeps yielding.
        while (this.VideoStatus != Status.InitVideoDone)
        {
            yield return null;
        }

        // Without autoplay the caller must call PlayStart or OnPushStart later to begin playback.
        if (autoplay) {
            this.PlayStart();
        }
    }

    /// <summary>
    /// 動画の再生終了
    /// </summary>
    public void PlayStop()
    {
         // In the init states nothing is torn down.
         if (
            (this.VideoStatus == Status.Playing) ||
            (this.VideoStatus == Status.Paused) ||
            (this.VideoStatus == Status.PlayFinished) ||
            (this.VideoStatus == Status.Buffering)
          )
        {
            this.DestroyVideo();
        }
    }

    public void OnPushStart()
    {

        PlayStart();
    }

    /// <summary>
    /// 動画の再生開始
    /// </summary>
    public void PlayStart()
    {
        // Play is sent only once init is complete; earlier or repeated presses do nothing.
        if (this.VideoStatus != Status.InitVideoDone)
        {
            return;
        }

        this.dordarelSdk.Play();

        VideoPlayerUI ui = this.GetUserInterfaceController();
        ui.initButton.interactable = false;
        // Stays Buffering until OnMovieDidReadyToPlay or a buffering end sets Playing.
        this.VideoStatus = Status.Buffering;

    }

    public void ViewInitialize( Text text )
    {
        // Debug toggle: creates a view when none exists, otherwise destroys it, and writes into
        // the given Text the label for the next press.
        isSeekSafenet = false;
        VideoPlayerUI ui = this.GetUserInterfaceController();

        if ( !this.dordarelSdk.IsVideoViewCreated() )
        {
            text.text = "destroy";

            this.InitializeVideo();

            ui.initButton.interactable = false;
            ui.loadingText.gameObject.SetActive(true);
            ui.loadingText.text = "動画の準備中";
        }
        else
        {
            text.text = "init";

            this.DestroyVideo();

            ui.pauseButton.interactable = false;
            ui.initButton.interactable = false;
        }
    }

    private void SetPortraiteScreen()
    {
        // Same math as the portrait branch of CalculateViewSize. On a 1080x1920 screen: videoWidth
        // 1080, width 0, view 607.5, top 435, bottom 877, so ChangeViewSize(0, 435, 0, 877).
        float videoWidth = Screen.height * 9f / 16f;
        int   width = (int)((Screen.width - videoWidth) / 2);
        float view = videoWidth * 9 / 16;
        int   top = (int)(this.VideoViewTop * Screen.height / 1280f);
        int   bottom = (int)(Screen.height - view - top);
        this.dordarelSdk.ChangeViewSize(width, top, width, bottom);

    }

    /// <summary>
    /// Top offset on a 1280-pixel-high reference, scaled to the screen: 290 becomes 435 on a
    /// 1920-pixel-high screen.
    /// </summary>
    public int VideoViewTop = 290;

    public void InitializeVideo()
    {
        // Each new view starts with a full set of retries.
        this.retryCount_ = MaxRetryCount;

        this.VideoStatus = Status.InitVideo;
        Rect viewRect = this.CalculateViewSize(Screen.orientation);
        // The rect carries insets from CalculateViewSize, not a position and size.
        this.dordarelSdk.CreateVideoView(this.name, (int)viewRect.xMin, (int)viewRect.yMin, (int)viewRect.xMax, (int)viewRect.yMax);
    }

    public void DestroyVideo()
    {
        this.bufferingTimeoutCheck_ = false;
        this.dordarelSdk.DestroyVideoView();

        // Set back to back, so listeners get the DestoyVideo change and then the UnInitialized
        // change, and PlayStartProc's wait for UnInitialized ends at once.
        this.VideoStatus = Status.DestoyVideo;
        this.VideoStatus = Status.UnInitialized;
    }

	/// <summary>
	/// Debug toggle that calls the SDK directly and leaves VideoStatus unchanged.
	/// </summary>
	public void OnPushPlayMode( Text text )
    {
        if ( this.dordarelSdk.IsPlaying() )
        {
            this.dordarelSdk.Pause();
            text.text = "restart";
        }
        else
        {
            this.dordarelSdk.Restart();
            text.text = "pause";
        }
    }

    public void OnSliderDown()
    {
        // Stops OnMovieDidChangePos from moving the slider during the drag; seek complete or
        // OnKeyEnable clears it.
        this.sliderTouchDown_ = true;

        VideoPlayerUI ui = this.GetUserInterfaceController();
        if (ui.slider.interactable == true)
        {
            GameObject.Find("FingerHelp/Panel/fingerHelp/move/koduku").SetActive(false);
            GameObject.Find("FingerHelp/Panel/fingerHelp/move/harau").SetActive(false);
        }
    }

    public void OnSliderMove()
    {
    }

    public void OnSliderUp()
    {
        VideoPlayerUI ui = this.GetUserInterfaceController();
        Debug.Log(string.Format("OnSliderUp : {0}", ui.slider.value));

        if (ui.slider.interactable == true)
        {
            // Stops a previous seek's cooldown so it cannot unlock the slider during this seek.
            if (this.buttonCoroutine != null)
            {
                StopCoroutine(this.buttonCoroutine);
            }
            OnKeyDisable();
            // Keeps OnKeyEnable, for example at buffering end, from unlocking the slider until
            // seekEnable clears the flag.
            isSeekSafenet = true;
            this.dordarelSdk.Seek(ui.slider.value);
            this.VideoStatusBuckup = this.VideoStatus;
            this.VideoStatus = Status.Buffering;
            // Raised directly as well, so listeners get this pair even when the status already was
            // Buffering and the setter stayed silent.
            this.OnChangeStatus(VideoStatusBuckup, VideoStatus);
        }
    }

    /// <summary>
    /// 画面の向きのボタン処理
    /// </summary>
    public void OnPushChangeOrientation()
    {
        Debug.Log("Screen.orientation : " + Screen.orientation);

        // Any orientation other than LandscapeRight is treated as portrait here.
        if ( Screen.orientation != ScreenOrientation.LandscapeRight )
        {
            this.rotation_ = RotationMode.Landscape;

            // タテ -> ヨコへ
            this.landscapeUI_.Copy( this.portraitUI_ );

            this.fullScreenCanvas_.gameObject.SetActive(true);

            // Started before the orientation is set, so it captures the old width and height and
            // waits for both to change.
            StartCoroutine( this.ConfigurationChanged( ScreenOrientation.LandscapeRight, Screen.width, Screen.height ) );

            // 画面回転
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        else
        {
            this.rotation_ = RotationMode.Portrait;

            // ヨコ -> タテへ
            this.portraitUI_.Copy( landscapeUI_ );

            this.fullScreenCanvas_.gameObject.SetActive(false);

            StartCoroutine( this.ConfigurationChanged( ScreenOrientation.Portrait, Screen.width, Screen.height ) );

            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    /// <summary>
    /// Polls each frame until both screen dimensions differ from the captured ones, meaning the
    /// rotation has taken effect, then resizes the view for the target orientation; if the screen
    /// never changes it keeps waiting.
    /// </summary>
    private IEnumerator ConfigurationChanged( ScreenOrientation orientation, int width, int height )
    {
        while ( (Screen.width == width) || (Screen.height == height) )
        {
            yield return null;
        }

        Rect viewRect = this.CalculateViewSize( orientation );
        this.dordarelSdk.ChangeViewSize( (int)viewRect.xMin, (int)viewRect.yMin, (int)viewRect.xMax, (int)viewRect.yMax );
    }

    /// <summary>
    /// Returns four insets in xMin, yMin, xMax, yMax, the order ChangeViewSize and CreateVideoView
    /// receive them; left and right are equal so the 16:9 view is centred.
    /// </summary>
    private Rect CalculateViewSize( ScreenOrientation orientation )
    {
        Rect rect = new Rect();

        if ( orientation == ScreenOrientation.LandscapeRight )
        {
            // Example on 1920x1080 with sizeDelta.y 100 and scaleFactor 1.5: btm 150, h 930, w
            // about 1653.3, left 133, giving insets (133, 0, 133, 150).
            float btm = Mathf.Round(fullScreenSizeTransform_.sizeDelta.y * fullScreenCanvas_.scaleFactor);
            float h = Screen.height - btm;
            float w = h * 16 / 9;
            int left = (int)((Screen.width - w) / 2);
            rect.yMin = 0;
            rect.yMax = btm;
            rect.xMin = left;
            rect.xMax = left;
        }
        else
        {
            // Example on 1080x1920: width 1080, left 0, view 607.5, yMin 435, yMax 877.5.
            float width   = Screen.height * 9f / 16f;
            int   left    = (int)((Screen.width - width) / 2);
            rect.xMin  = left;
            rect.xMax  = left;

            float view  = width * 9 / 16;
            rect.yMin = this.VideoViewTop * Screen.height / 1280f;
            rect.yMax = Screen.height - view - rect.yMin;
        }
        return rect;
    }

    private VideoPlayerUI GetUserInterfaceController()
    {
        switch ( this.rotation_ )
        {
            case RotationMode.Portrait: return this.portraitUI_;
            default: return this.landscapeUI_;
        }

    }

    /// <summary>
    /// Also reached from Retry and from PlayError's first action, so every attempt reuses the
    /// stored key.
    /// </summary>
    private void OnDordarelSdkReady()
    {
        Debug.Log("OnDordarelSdkReady");

        this.dordarelSdk.DownloadVideoData(dordarelCryptoKey.s, dordarelCryptoKey.a, dordarelCryptoKey.d, dordarelCryptoKey.e, dordarelCryptoKey.vwhstryApiKey);
        this.VideoStatus = Status.DownloadVideo;
    }

    // ダウンロードは実際再生できる状態にはなっていない
    // ここからさらにOnMovieDidReadyToPlayを待つ必要あり。
    private void OnInitVodComplete()
    {
        // Enables the init button and sets InitVideoDone, which releases PlayStartProc's wait.
        VideoPlayerUI ui = this.GetUserInterfaceController();

        Debug.Log("InitVodComplate");

        ui.initButton.interactable = true;
        ui.loadingText.text        = "動画の準備完了";
        this.VideoStatus           = Status.InitVideoDone;
    }
    
    

    private void OnMovieDidPlayEnd()
    {
        Debug.Log("OnMovieDidPlayEnd");

        // Leaves landscape first, so the text below goes to the portrait set and the full-screen
        // canvas is hidden.
        if (Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            OnPushChangeOrientation();
        }

        VideoPlayerUI ui    = this.GetUserInterfaceController();
        ui.loadingText.text = "動画の再生完了";
        this.VideoStatus    = Status.PlayFinished;

        if (null != OnPlayFinished) OnPlayFinished();
    }

    public void OnMovieDidChangePos( string currentPositionPercent )
    {
        // The value is a fraction of the duration: with movieDuration 125 and "0.5", playPosSec is
        // 62 and the text shows 01:02. Before OnMovieDidReadyToPlay the duration is 0, so the time
        // reads 00:00.
        float playPos   = float.Parse(currentPositionPercent);
        VideoPlayerUI ui = this.GetUserInterfaceController();

        if ( !this.sliderTouchDown_ )
            ui.slider.value = playPos;

        int playPosSec  = (int)(movieDuration * playPos);
        ui.TimeText.text = string.Format("{0:00}:{1:00}", playPosSec / 60, playPosSec % 60);

        // Listeners get the position in seconds.
        if ( null != OnChangePosition ) OnChangePosition( movieDuration * playPos );
    }

    private void OnPlayerDidError( string reason )
    {
        Debug.Log( string.Format( "PlayerDidError {0}\nVideoSDKの初期化再チェック\nretryCount_ = {1}", reason, this.retryCount_ ) );

        // From a full count of 5, the first five errors each retry the download after one second;
        // the sixth resets the count and raises the error.
        if (this.retryCount_ > 0)
        {
            this.retryCount_--;
            this.StartCoroutine(Retry());
        }
        else
        {
            
            // Reset first so that a retry chosen from the dialog gets a full set again.
            this.retryCount_ = MaxRetryCount;

            PlayError();
        }
    }
    private void PlayError()
    {
        // The first action requests the download again; the second ends the view if one exists.
        this.OnPlayError(
            () => {
                this.OnDordarelSdkReady();
            },
            ()=>{
                //一度DestroyするとOnDordarelSdkReadyが処理されないので生終了にしてみる
                if ( this.dordarelSdk.IsVideoViewCreated() )
                {
                    this.dordarelSdk.DestroyVideoView();
                }
            }
        );
    }
    private IEnumerator Retry()
    {
        // Scaled time, so the delay follows Time.timeScale.
        yield return new WaitForSeconds(1.0f);
        this.OnDordarelSdkReady();
    }
    private void OnPlayerDidStopByPutvlError(string count)
    {
        Debug.Log(string.Format("PlayerDidStopByPutvlError【{0}】", count));

        VideoPlayerUI ui    = this.GetUserInterfaceController();
        ui.loadingText.text = string.Format("PlayerDidStopByPutvlError : {0}",count);
    }

    private void OnVideoSizeChanged()
    {
        Debug.Log("OnVideoSizeChanged");

        // These centring offsets are only logged.
        int width = (Screen.width - dordarelSdk.VideoWidth()) / 2;
        int height = (Screen.height - dordarelSdk.VideoHeight()) / 2;

        Debug.Log(string.Format("ScreenSize W({0}) H{1})", width, height));

        // シークしてからPlayされたらPauseしておく
        if (this.VideoStatus == Status.Paused)
        {
            dordarelSdk.Pause();
        }
    }

    /// <summary>
    /// Sets movieDuration from milliseconds: "90500" gives 90.5 seconds, used by
    /// OnMovieDidChangePos.
    /// </summary>
    private void OnMovieDidReadyToPlay(string durationMsec)
    {
        VideoPlayerUI ui = this.GetUserInterfaceController();
        ui.loadingText.gameObject.SetActive( false );
        ui.pauseButton.interactable = true;

        Debug.Log(string.Format("OnMovieDidReadyToPlay : {0}", durationMsec));
        ////////////////////////////////////////////////////////////////
        // コンテンツの再生時間
        ////////////////////////////////////////////////////////////////
        movieDuration = int.Parse(durationMsec) / 1000f;

        // A Paused status is kept, so a pause made before readiness holds.
        if (this.VideoStatus != Status.Paused)
        {
            this.VideoStatus = Status.Playing;
        }
    }

    private void OnMovieDidResume()
    {
        Debug.Log("OnMovieDidResume");
    }


    private void OnMovieDidPause()
    {
        Debug.Log("OnMovieDidPause");
    }

    private void OnMovieDidSeekComplete()
    {
        Debug.Log("OnMovieDidSeekComplete");

        sliderTouchDown_ = false; // スライダーを押したフラグをここでもOFF

		// The handle lets OnSliderUp cancel this cooldown.
		buttonCoroutine = StartCoroutine (seekEnable ());
    }

	// シークした 3秒後にボタンが押せるようになる
	private IEnumerator seekEnable(){
		yield return new WaitForSeconds (3.0f);

        //SeekCompleteがくるまで画像が変わらないことを防ぐため待ち時間を入れる
        // Only the seek's own Buffering returns to Playing; a pause, stop or play end made during
        // the seek is kept.
        if (this.VideoStatus == Status.Buffering)
        {
            // Listeners get Buffering back to the saved status, then the setter raises Buffering
            // to Playing as a second change.
            OnChangeStatus.Invoke(Status.Buffering, VideoStatusBuckup);
            this.VideoStatus = Status.Playing;
        }

        // Cleared before OnKeyEnable so that call unlocks the slider.
        isSeekSafenet = false;
        Debug.Log("seekEnable");
        OnKeyEnable();
	}

    public void OnDebugButton()
    {
        DebugMenu.gameObject.SetActive(!DebugMenu.gameObject.activeSelf);
    }

    public void OnPlayerDidBufferingBegin(string percent)
    {
        Debug.Log("OnPlayerDidBufferingBegin");

        // A buffering that starts during a seek overwrites the status saved by OnSliderUp.
        this.VideoStatusBuckup = this.VideoStatus;
        this.VideoStatus = Status.Buffering;

        OnChangeStatus(VideoStatusBuckup, VideoStatus);

        bufferingTimeoutCheck_ = true;
        // Each buffering begin starts its own watcher; they share bufferingTimeoutCheck_, so one
        // buffering end stops them all.
        StartCoroutine(this.BufferingUpdate());

    }
    /// <summary>
    /// Watches one buffering episode. If bufferingTimeoutCheck_ is still true after
    /// BufferingTimeOutSeconds of unscaled real time, it leaves full screen and raises OnPlayError.
    /// </summary>
    private IEnumerator BufferingUpdate()
    {
        bool dialogOpen=false;
        while(true){
            while(dialogOpen && bufferingTimeoutCheck_){
                yield return null;
            }
            // The timer restarts each round, so after the dialog's first action another full
            // timeout must pass.
            float startTime = Time.realtimeSinceStartup;

            while(Time.realtimeSinceStartup-startTime < BufferingTimeOutSeconds){
                //Bufferingが正常に終了していたら処理中断
                if(!bufferingTimeoutCheck_){
                    yield break;
                }
                yield return null;
            }
            //タイムアウト処理 フルスクリーン終了処理とエラー出力
            if (Screen.orientation == ScreenOrientation.LandscapeRight)
            {
                OnPushChangeOrientation();
                // Gives the rotation half a second before the dialog opens.
                yield return new WaitForSeconds(0.5f);
            }
            //タイムアウトしたのでDestroy処理、画面初期化
            dialogOpen=true;
            // No new timer runs while the dialog is open. The first callback keeps this coroutine
            // alive for another timeout round. The second tears down the native view and clears
            // the flag, so the coroutine stops on its next check.
            this.OnPlayError(
                () => {
                    dialogOpen = false;
                },
                ()=>{
                    //一度DestroyするとOnDordarelSdkReadyが処理されないので生終了にしてみる
                    if ( this.dordarelSdk.IsVideoViewCreated() )
                    {
                        this.dordarelSdk.DestroyVideoView();
                    }
                    this.bufferingTimeoutCheck_ = false;
                }
            );
        }
    }
    public void OnPlayerDidBufferingEnd(string percent)
    {
        // During a seek the slider stays locked, because isSeekSafenet is still set.
        OnKeyEnable();
        Debug.Log("OnPlayerDidBufferingEnd");

        // A Paused status survives buffering end.
        if (this.VideoStatus != Status.Paused)
        {
            this.VideoStatus = Status.Playing;
        }
        bufferingTimeoutCheck_ = false;
    }

    public void OnKeyDisable()
    {
		//シーク中は何もできなくする
		Debug.Log("OnKeyDisable");
        // Locks both sets, whatever the rotation.
        portraitUI_.slider.interactable = false;
        landscapeUI_.slider.interactable = false;
    }

    public void OnKeyEnable()
    {
        Debug.Log("isSeekSafenet : " + isSeekSafenet);
        // Unlocks only when no seek is pending; the static disableScriptSeekBar keeps the sliders
        // locked for all instances, while isVideoReady is still set.
        if (isSeekSafenet == false)
        {
            if (disableScriptSeekBar == false)
            {
                Debug.Log("OnKeyEnable");
                portraitUI_.slider.interactable = true;
                landscapeUI_.slider.interactable = true;
                sliderTouchDown_ = false;
            }
            isVideoReady = true;
        }
    }
}
