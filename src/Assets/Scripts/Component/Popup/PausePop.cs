/*
 * Pause popup shown over a running game: showing it hides and disables the current game page, and
 * closing it restores that page. The settings buttons toggle music, sound and the shoot type in
 * the shared CommonSetting and redraw their sprites at once. The bottom row resumes the game,
 * restarts through the property-choice popup, or returns to a menu chosen from the scene name. The
 * single instance is created lazily and built once, so the button fields are set before any
 * refresh or handler runs. A tween on a hidden child acts as a timer for a delayed callback that
 * is gated by a static flag, which Close clears.
 */
#region

using Assets.Scripts.Component.Element;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;
using Res = Assets.Scripts.Util.Res;

#endregion

namespace Assets.Scripts.Component.Popup
{
	public class PausePop : Pop
	{
		private static int _popupCount;
		/// <summary>
		/// Set by Show and cleared by Close. OnShowAd checks it, so a delay tween that finishes
		/// after the popup has closed does nothing.
		/// </summary>
		private static bool _adEnabled;
		private static PausePop _instance;
		/// <summary>
		/// Scene and level of the game page, captured by the replay and menu handlers just before
		/// that page is hidden. They keep their last values when no game page is current.
		/// </summary>
		public string CurSceneName;
		public int CurSceneSerial;
		public int CurLevelSerial;

		private ButtonEle btnMusic;
		private ButtonEle btnSound;
		private ButtonEle btnShoot1;
		private ButtonEle btnShoot2;

		private GameObject delayGo;

		public PausePop()
		{
		}

		/// <summary>
		/// Creates the popup under the first UIRoot with the POP tag on first access and
		/// initializes it, then returns the same component on every later call.
		/// </summary>
		public static PausePop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}

				_instance = UIRoot.list[0].gameObject.AddGo("PausePop", "POP").AddComponent<PausePop>();
				_instance.Initialize();
				return _instance;
			}
		}


		/// <summary>
		/// Base setup adds the UIPanel first, and Intial then builds the widgets under this object.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			Intial();
		}

		public void Intial()
		{
			var bg = gameObject.AddUISprite("bg", "Background", "di", 0, new Vector2(0, 0), false);

			var title = bg.gameObject.AddUISprite("title", "pause", "pause", 1, new Vector2(0, 325), true);

			btnMusic = bg.gameObject.AddGo("btnMusic").AddComponent<ButtonEle>();
			btnMusic.Initialize(2, new Vector2(72, 189), "pause".SpriteGet("btn_music"), null, null, false);
			btnMusic.OnRelease += OnMusicRelease;
			// Refreshed right after wiring, so the icon matches the stored setting when the popup
			// is first built.
			BtnMusicRefresh();

			btnSound = bg.gameObject.AddGo("btnSound").AddComponent<ButtonEle>();
			btnSound.Initialize(2, new Vector2(-72, 189), "pause".SpriteGet("btn_sound"), null, null, false);
			btnSound.OnRelease += OnSoundRelease;
			BtnSoundRefresh();

			var shootTypeTitle = bg.gameObject.AddUISprite("shootTypeTitle", "pause", "shoot", 1, new Vector2(-238, 102), true);
			// The pivot moves to the left edge and the position is then set again, so the label's
			// left edge sits at x = -210 instead of its centre at -238.
			shootTypeTitle.pivot = UIWidget.Pivot.Left;
			shootTypeTitle.transform.localPosition = new Vector3(-210, 109, 0);
			btnShoot1 = bg.gameObject.AddGo("btnShoot1").AddComponent<ButtonEle>();
			btnShoot1.Initialize(2, new Vector2(-119, -24), "pause".SpriteGet("btn_shoot1", true), null, null, false);
			btnShoot1.OnPress += btnShoot1Press;
			btnShoot1.transform.localScale = Vector3.one * 0.9f;
			btnShoot2 = bg.gameObject.AddGo("btnShoot2").AddComponent<ButtonEle>();
			btnShoot2.Initialize(2, new Vector2(119, -24), "pause".SpriteGet("btn_shoot2", true), null, null, false);
			btnShoot2.OnPress += btnShoot2Press;
			btnShoot2.transform.localScale = Vector3.one * 0.9f;
			BtnShootRefresh();

			var btnReplay = bg.gameObject.AddGo("btnReplay").AddComponent<ButtonEle>();
			btnReplay.Initialize(2, new Vector2(-150, -227), "gameover".SpriteGet("btn_replay"), null, null, true);
			btnReplay.OnRelease += OnReplayRelease;

			var btnMenu = bg.gameObject.AddGo("btnMenu").AddComponent<ButtonEle>();
			btnMenu.Initialize(2, new Vector2(0, -227), "gameover".SpriteGet("btn_menu"), null, null, true);
			btnMenu.OnRelease += OnMenuBackRelease;

			var btnContinue = bg.gameObject.AddGo("btnContinue").AddComponent<ButtonEle>();
			btnContinue.Initialize(2, new Vector2(150, -227), "pause".SpriteGet("btn_continue"), null, null, true);
			btnContinue.OnRelease += OnContinueRelease;

			// Empty child used only as a tween target; its Y movement serves as the timer for
			// OnShowAd.
			delayGo = gameObject.AddGo("delayGo");
		}

		/// <summary>
		/// The flag is set before base.Show. The game page is both disabled and deactivated so it
		/// stops updating while paused, and then the delay timer starts.
		/// </summary>
		public override void Show(bool autoClose = true)
		{
			_adEnabled = true;
			base.Show(autoClose);

			if (BaseGamePage.Current != null)
			{
				BaseGamePage.Current.enabled = false;
				BaseGamePage.Current.gameObject.SetActive(false);
			}


			// Y is reset to 600 on each showing, so the tween always travels 200 units, from 600
			// to 800, over GameRoot.PauseAdDelay seconds.
			delayGo.transform.localPosition = new Vector3(0, 600, 0);
			delayGo.transform.DOLocalMoveY(800, GameRoot.PauseAdDelay).OnComplete(OnShowAd);
		}

		private void OnShowAd()
		{
			if (!_adEnabled)
			{
				return;
			}

		}

		/// <summary>
		/// The flag is cleared first so a pending delay callback is ignored. Then the game page
		/// that Show hid is re-enabled, including when Escape closes the popup through the base
		/// Update.
		/// </summary>
		public override void Close()
		{
			_adEnabled = false;
			base.Close();

			if (BaseGamePage.Current != null)
			{
				BaseGamePage.Current.enabled = true;
				BaseGamePage.Current.gameObject.SetActive(true);
			}
		}

		private void OnBackRelease(GameObject go)
		{
			if (BaseGamePage.Current != null)
			{
				BaseGamePage.Current.gameObject.SetActive(true);
			}
			Close();
		}

		private void OnMusicRelease(GameObject go)
		{
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			CommonSetting.Instance.IsMusic = !CommonSetting.Instance.IsMusic;
			BtnMusicRefresh();
		}

		/// <summary>
		/// Besides swapping the icon, this applies the setting immediately. When music is on, it
		/// starts the background music unless it is already playing, and when music is off, it
		/// stops the music. The off state uses the sprite with the _on suffix.
		/// </summary>
		private void BtnMusicRefresh()
		{
			if (CommonSetting.Instance.IsMusic)
			{
				btnMusic.Sprite = "pause".SpriteGet("btn_music");
				if (!GameRoot.Instance.BgMusic.isPlaying)
				{
					GameRoot.Instance.BgMusic.Play();
				}
			}
			else
			{
				btnMusic.Sprite = "pause".SpriteGet("btn_music_on");
				GameRoot.Instance.BgMusic.Stop();
			}
		}

		private void OnSoundRelease(GameObject go)
		{
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			CommonSetting.Instance.IsSound = !CommonSetting.Instance.IsSound;
			BtnSoundRefresh();
		}

		private void BtnSoundRefresh()
		{
			if (CommonSetting.Instance.IsSound)
			{
				btnSound.Sprite = "pause".SpriteGet("btn_sound");
			}
			else
			{
				btnSound.Sprite = "pause".SpriteGet("btn_sound_on");
			}
		}

		/// <summary>
		/// Shoot type 1 hides the game page's separate shoot button and type 2 shows it. The page
		/// is touched only when the type actually changes, but the sprites are refreshed on every
		/// press.
		/// </summary>
		private void btnShoot1Press(GameObject go)
		{
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			if (CommonSetting.Instance.ShootType != 1)
			{
				CommonSetting.Instance.ShootType = 1;
				if (BaseGamePage.Current != null)
				{
					BaseGamePage.Current.shootBtnGo.gameObject.SetActive(false);
				}
			}


			BtnShootRefresh();
		}

		private void btnShoot2Press(GameObject go)
		{
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			if (CommonSetting.Instance.ShootType != 2)
			{
				CommonSetting.Instance.ShootType = 2;
				if (BaseGamePage.Current != null)
				{
					BaseGamePage.Current.shootBtnGo.gameObject.SetActive(true);
				}
			}


			BtnShootRefresh();
		}

		/// <summary>
		/// Any shoot type other than 1 highlights the second button.
		/// </summary>
		private void BtnShootRefresh()
		{
			if (CommonSetting.Instance.ShootType == 1)
			{
				btnShoot1.Sprite = "pause".SpriteGet("btn_shoot1_on", true);
				btnShoot2.Sprite = "pause".SpriteGet("btn_shoot2", true);
			}
			else
			{
				btnShoot1.Sprite = "pause".SpriteGet("btn_shoot1", true);
				btnShoot2.Sprite = "pause".SpriteGet("btn_shoot2_on", true);
			}

		}

		/// <summary>
		/// The level is captured before the game page's Show(false). The property-choice popup is
		/// then shown without autoClose, so this pause popup stays in PopList beneath it. Last,
		/// that popup is initialized with the captured scene and level.
		/// </summary>
		private void OnReplayRelease(GameObject go)
		{
			if (BaseGamePage.Current != null)
			{
				CurSceneName = BaseGamePage.Current.CurSceneData.SceneName;
				CurSceneSerial = BaseGamePage.Current.CurSceneSerial;
				CurLevelSerial = BaseGamePage.Current.CurLevelSerial;

				BaseGamePage.Current.Show(false);
			}


			ChosePropertyPop.Instance.Show(false);
			ChosePropertyPop.Instance.Intial(CurSceneName, CurSceneSerial, CurLevelSerial);
		}

		private void OnMenuBackRelease(GameObject go)
		{
			if (BaseGamePage.Current != null)
			{
				CurSceneName = BaseGamePage.Current.CurSceneData.SceneName;
				CurSceneSerial = BaseGamePage.Current.CurSceneSerial;
				CurLevelSerial = BaseGamePage.Current.CurLevelSerial;

				BaseGamePage.Current.Show(false);
			}

			// A scene matching PlayingData.SceneName returns to the home page. One of the first
			// five classic scene names opens the classic level chooser at the captured scene
			// serial. Any other name shows no page before closing.
			if (CurSceneName == PlayingData.SceneName)
			{
				HomePage.Instance.Show(true);
			}
			else if (CurSceneName == ClassicGameConfig.SceneName[0]
					 || CurSceneName == ClassicGameConfig.SceneName[1]
					 || CurSceneName == ClassicGameConfig.SceneName[2]
					 || CurSceneName == ClassicGameConfig.SceneName[3]
					 || CurSceneName == ClassicGameConfig.SceneName[4])
			{
				ChooseClassicLevelPage.Instance.Show(true);
				ChooseClassicLevelPage.Instance.Intial(CurSceneSerial);
			}

			Close();
		}

		/// <summary>
		/// Reactivates the game page, and Close then enables it as well.
		/// </summary>
		private void OnContinueRelease(GameObject go)
		{
			if (BaseGamePage.Current != null)
			{
				BaseGamePage.Current.gameObject.SetActive(true);
			}
			Close();
		}
	}
}
