/*
 * Runs the game-over screen as a lazily created singleton page: it builds its coin, score,
 * high-score, name, button and new-record widgets once, then refills them from the shared
 * PlayerData each time it is shown. When shown, it may also play a new-record animation with
 * particles, play a sound, and offer a rating popup. It then clears the record flag, saves, and
 * requests a native ad; if that request fails, an interstitial is shown instead. Hiding the page,
 * or pressing Escape, passes OnClick(0) to any native ad object found by name. Instance must run
 * before Show, since IntialShow uses fields that Initialize sets.
 */
namespace Assets.Scripts.Component.Page
{
	using System;
	using System.Collections.Generic;
	using DG.Tweening;
	using UnityEngine;
	using Assets.Scripts.Component.Element;
	using Assets.Scripts.Component.Page;
	using Assets.Scripts.Component.Popup;
	using Assets.Scripts.Data;
	using Assets.Scripts.Util;

	public class GameOverPage : PageBase
    {

        static GameOverPage _instance;
		UI2DSprite coin2DSprite;
		UILabel coinLabel;
		UI2DSprite score2DSprite;
		NumberEle scoreNumberEle;
		UI2DSprite highscore2DSprite;
		UILabel highscoreLabel;

		UI2DSprite name2DSprite;
		UILabel nameLabel;

		ButtonEle btnMenu;
		ButtonEle btnReplay;
		ButtonEle btnHighScore;

		private bool isNewRecord=false;

		private GameObject newRecordGo;

		private GameObject go_adnative;

        public static GameOverPage Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                // On first access, this adds a "GameOverPage" child under the first UIRoot,
                // attaches this component and runs Initialize once; every later read returns the
                // same page.
                _instance = UIRoot.list[0].gameObject.AddGo("GameOverPage", "UI").AddComponent<GameOverPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Builds the widget tree only once, through Instance. The values written into the labels
        /// here are provisional, because IntialShow overwrites them on every show.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            UI2DSprite bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0f, 0f));
			UI2DSprite bgtitle = gameObject.AddUISprite("bgTitle","gameover","gameover_endless",2,new Vector2(0,294));
			coin2DSprite = gameObject.AddUISprite ("coin2DSprite", "gameover", "gameover_coins", 6, new Vector2 (0, 194));
			// The label is a child of the coin icon, so its local offset of (19, -1) is measured
			// from the icon, not from the page.
			coinLabel = coin2DSprite.gameObject.AddTTLabel("coinLabel", Res.Arial, 28, new Vector2(0, 0), 100);
			coinLabel.color = new Color(1f, 0.90196f, 0f);
			coinLabel.fontStyle = FontStyle.Bold;
			coinLabel.effectStyle = UILabel.Effect.Shadow;
			coinLabel.pivot = UIWidget.Pivot.Center;
			coinLabel.transform.localPosition = new Vector3 (19, -1, 0);
			coinLabel.text = PlayerData.Instance.Coins.ToString ();

			score2DSprite = gameObject.AddUISprite ("score2DSprite", "gameover", "score_title", 6, new Vector2 (-105, 124));
			// The score starts at 0 here; IntialShow sets the real score each time the page is
			// shown.
			scoreNumberEle = score2DSprite.gameObject.AddGo("scoreNumberEle", "").AddComponent<NumberEle>();
			scoreNumberEle.Initialize();
			scoreNumberEle.transform.localPosition = new Vector3 (87, -4);
			scoreNumberEle.numberLabel.trueTypeFont = Res.Arial;
			scoreNumberEle.numberLabel.fontSize = 30;
			scoreNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
			scoreNumberEle.numberLabel.fontStyle = FontStyle.Bold;
			scoreNumberEle.numberLabel.effectColor = new Color(0f, 0f, 0f, 0.192f);
			scoreNumberEle.numberLabel.effectStyle = UILabel.Effect.Outline8;
			scoreNumberEle.numberLabel.pivot = UIWidget.Pivot.Left;
			scoreNumberEle.numberLabel.transform.localPosition = new Vector3 (0, 0);
			scoreNumberEle.SetNumber (0);

			highscore2DSprite = gameObject.AddUISprite ("highscore2DSprite", "gameover", "highscore_title", 6, new Vector2 (-105, 40));
			highscoreLabel = highscore2DSprite.gameObject.AddTTLabel("highscoreLabel", Res.Arial, 26, new Vector2(0, 0), 100);
			highscoreLabel.color = new Color(1f, 0.90196f, 0f);
			highscoreLabel.fontStyle = FontStyle.Bold;
			highscoreLabel.effectColor = new Color(0f, 0f, 0f, 0.192f);
			highscoreLabel.effectStyle = UILabel.Effect.Outline8;
			highscoreLabel.pivot = UIWidget.Pivot.Left;
			highscoreLabel.transform.localPosition = new Vector3 (87, -4);
			highscoreLabel.text = PlayerData.Instance.HighScore.ToString ();

			name2DSprite = gameObject.AddUISprite ("name2DSprite", "gameover", "name_title", 6, new Vector2 (-105, -38));
			name2DSprite.transform.localScale = new Vector3(0.5f,0.5f,1);
			// The fallback name is written back into PlayerData, not only into the label, so it is
			// kept in the shared data and included in the next DataSave.
			if (string.IsNullOrEmpty(PlayerData.Instance.Name))
			{
				//系统昵称
				PlayerData.Instance.Name = "Player";
			}

			// Unlike the other labels, this one is parented to the page itself. Its position (-18,
			// -39) is therefore in page coordinates, placing it beside the name sprite at (-105,
			// -38).
			nameLabel = gameObject.AddTTLabel("inNameGo", Res.Arial, 24, new Vector2(0, 0), 100);
			nameLabel.fontStyle = FontStyle.Bold;
			nameLabel.color = new Color(1f, 0.90196f, 0f);
			nameLabel.fontStyle = FontStyle.Bold;
			nameLabel.effectColor = new Color(0f, 0f, 0f, 0.192f);
			nameLabel.effectStyle = UILabel.Effect.Outline8;
			nameLabel.pivot = UIWidget.Pivot.Left;
			nameLabel.transform.localPosition = new Vector3(-18, -39f, 0);
			nameLabel.text = PlayerData.Instance.Name;

			btnMenu = gameObject.AddGo("btnMenu", "").AddComponent<ButtonEle>();
			btnMenu.Initialize (12, new Vector2 (-120, -184), Res.SpriteGet("gameover", "btn_menu"));
			btnMenu.OnRelease += OnMenuBackRelease;

			btnReplay = gameObject.AddGo("btnReplay", "").AddComponent<ButtonEle>();
			btnReplay.Initialize (12, new Vector2 (120, -184), Res.SpriteGet("gameover", "btn_replay"));
			btnReplay.OnRelease += OnReplayRelease;

			// The badge is only created and placed here; IntialShow decides on each show whether
			// it is visible.
			UI2DSprite _newRecordGo = gameObject.AddUISprite ("newRecordGo", "gameover", "newrecord", 10, new Vector2 (0, 0),true);
			newRecordGo = _newRecordGo.gameObject;
			newRecordGo.transform.localScale = new Vector3(0.9f,0.9f,1);
			newRecordGo.transform.localPosition = new Vector3 (152, 133, 0);

        }

		/// <summary>
		/// Reads PlayerData fresh on every call, so the page reflects the round that has just
		/// ended.
		/// </summary>
		public void IntialShow(){
			coinLabel.text = PlayerData.Instance.Coins.ToString ();
			scoreNumberEle.SetNumber (PlayerData.Instance.Score);
			highscoreLabel.text = PlayerData.Instance.HighScore.ToString ();
			nameLabel.text = PlayerData.Instance.Name;
			// play effect
			if (!PlayerData.Instance.IsNewRecord) {
				newRecordGo.SetActive(false);
			} else {
                isNewRecord=true;
				newRecordGo.SetActive (true);
				// The scale goes from 0 to 1.2 over 0.6 s after a 0.2 s delay. The second tween
				// starts at 0.8 s, just as the first ends, and settles the scale back to 1 in 0.1
				// s.
				newRecordGo.transform.localScale = new Vector3 (0, 0, 1);
				newRecordGo.transform.DOScale (1.2f, 0.6f).SetDelay(0.2f);
				newRecordGo.transform.DOScale (1f, 0.1f).SetDelay(0.8f);

				List<Sprite> sprites=new List<Sprite>();
				sprites.Add(Res.SpriteGet("TRoot","time_star"));
				// A new particle container is added under the page on every record show, placed at
				// the badge's world position.
				ParticleEleContainer particleEleContainer=gameObject.AddGo("ParticleEleContainer","").AddComponent<ParticleEleContainer>();
				particleEleContainer.gameObject.transform.position=newRecordGo.transform.position;
				particleEleContainer.Initialize(ParticleEleContainerData.ParticleEleContainerDatas["NewRecord"],sprites);
				particleEleContainer.AddParticles(new Vector3(0,0));

				// The rating popup needs all of these: a high score above 150000, no skip set, not
				// yet rated, and at least 3 days since it was last shown. For example, if it was
				// last shown 2.5 days ago, nothing appears.
				if(PlayerData.Instance.HighScore>150000&&!CommonSetting.Instance.IsRateScreenSkip&&!CommonSetting.Instance.IsRated){
					if(System.DateTime.Now.Subtract(CommonSetting.Instance.LastRateScreenShowTime).TotalDays>=3){
						RatePop.Instance.Show(true);
					}
				}
			}

			if (!PlayerData.Instance.IsNewRecord) {
				//播放声音
				if (CommonSetting.Instance.IsSound) {
					AudioSource.PlayClipAtPoint(Res.AudioClips ["level_failed"], gameObject.transform.position);
				}
				
			} else {
				//播放声音
				if (CommonSetting.Instance.IsSound) {
					AudioSource.PlayClipAtPoint(Res.AudioClips ["endlessover"], gameObject.transform.position);
				}
			}


            // Clearing the flag before saving means a later show without a new record skips the
            // badge, particles and record sound.
            PlayerData.Instance.IsNewRecord = false; 
			GameRoot.Instance.DataSave ("");

		}  


        public override void Show(bool dispaly)
        {
			// The base class shows or hides the page first; only then is content refreshed or the
			// ad handled.
			base.Show(dispaly);
			if (dispaly)
            {
				IntialShow();
				AdHelper.Init.InitNativeAd(NativeRequestType.Package, NativeFailed);
			} else {
				// The ad object is located by its instantiated clone name, so an object under any
				// other name is not found.
				go_adnative = GameObject.Find ("AdControllerNative(Clone)");
				if (go_adnative != null) {
					go_adnative.GetComponent<AdControllerNative> ().OnClick (0);
				}
			}
            
		} 

		/// <summary>
		/// Callback for a failed native ad request: it logs the message and shows an interstitial
		/// in its place.
		/// </summary>
		public void NativeFailed(NativeType type,string msg)
		{
			print ("#### NativeFailed : "+msg);
            AdHelper.Init.ShowAbInterstitial();
		}


		public void NameChange(){
		}

		public void NameInput(){
		}


        private void OnMenuBackRelease(GameObject go)
        {
            HomePage.Instance.Show(true);
        }

        private void OnReplayRelease(GameObject go)
        {

			// Replay opens the property chooser for the scene currently stored in PlayingData,
			// passing -1 for both numeric arguments.
			ChosePropertyPop.Instance.Intial(PlayingData.SceneName, -1, -1);
			ChosePropertyPop.Instance.Show (true);

        }

        private void OnHighScoreRelease(GameObject go)
        {
        }
		
		protected override void Update () {
			base.Update ();
			if (Input.GetKeyDown (KeyCode.Escape)) {
				go_adnative = GameObject.Find ("AdControllerNative(Clone)");
				if (go_adnative != null) {
					var ad_Native = go_adnative.GetComponent <AdControllerNative> ();
					// The request state is read before OnClick(0), because that call may change
					// it.
					bool isRequesting = ad_Native.IsRequesting;
					ad_Native.OnClick (0);
					// If a native ad exists and was not still requesting, Escape stops here. Only
					// while a request is pending does Escape go on to the home-page check.
					if(!isRequesting)return;
				}

				// Escape returns to the home page only when GameRoot reports its current layer as
				// "UI".
				if (GameRoot.Instance != null && GameRoot.Instance.CurLayer == "UI") {
					HomePage.Instance.Show (true);
				}
			}
		}


    }
}
