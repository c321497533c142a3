/*
 * Exit-confirmation popup, built once as a lazily created single instance: a 70% black mask the
 * size of the root, a background and four buttons. The recommend and try buttons open an external
 * store page and then close the popup. Cancel only closes it, and exit closes it, saves data and
 * quits the application. Unlike the base popup, Escape here takes the exit path whether or not
 * this is GameRoot's current popup.
 */
#region

using Assets.Scripts.Component.Element;
using Assets.Scripts.Util;
using Res = Assets.Scripts.Util.Res;
using UnityEngine;

#endregion

namespace Assets.Scripts.Component.Popup
{
	public class QuitPop : Pop
	{

		private static QuitPop _instance;

		public QuitPop()
		{ 
		}

		public static QuitPop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}

				_instance = UIRoot.list[0].gameObject.AddGo("QuitPop", "POP").AddComponent<QuitPop>();
				_instance.Initialize();
				return _instance;
			}
		}


		public override void Initialize()
		{
			base.Initialize();
			Intial();
		}

		public void Intial()
		{
			// The mask takes the root's manual width and height so it dims the whole screen behind
			// the dialog.
			var bgMask = gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f),
			                                    new Vector4(2f, 2f, 2f, 2f),
			                                    new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
			bgMask.color = new Color(0, 0, 0, 0.7f);

			var bg = gameObject.AddUISprite("bg", "QuitScreen", "quit_bg", 2, new Vector2(0, 0), false);

			var btnRecommend = bg.gameObject.AddGo("btnRecommend").AddComponent<ButtonEle>();
			btnRecommend.Initialize(2, new Vector2(0, -59), "QuitScreen".SpriteGet("quit_rec"), null, null, true);
			btnRecommend.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
			btnRecommend.OnRelease += OnRecommendRelease;

			var btnReplay = bg.gameObject.AddGo("btnReplay").AddComponent<ButtonEle>();
			btnReplay.Initialize(2, new Vector2(-128, -179), "QuitScreen".SpriteGet("button_try"), "QuitScreen".SpriteGet("button_try_on"), null, true);
			btnReplay.OnRelease += OnTryRelease;

			var btnMenu = bg.gameObject.AddGo("btnMenu").AddComponent<ButtonEle>();
			btnMenu.Initialize(2, new Vector2(0, -179), "QuitScreen".SpriteGet("button_exit"), "QuitScreen".SpriteGet("button_exit_on"), null, true);
			btnMenu.OnRelease += OnExitRelease;

			var btnContinue = bg.gameObject.AddGo("btnContinue").AddComponent<ButtonEle>();
			btnContinue.Initialize(2, new Vector2(128, -179), "QuitScreen".SpriteGet("button_cancel"), "QuitScreen".SpriteGet("button_cancel_on"), null, true);
			btnContinue.OnRelease += OnCancelRelease;
		}

		public override void Show(bool autoClose = true)
		{
			base.Show(autoClose);

		}

		public override void Close()
		{
			base.Close();
		}

		private void OnRecommendRelease(GameObject go)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.othergame&referrer=utm_source%3Dpartner%26utm_medium%3Dbanner%26utm_term%3D277%26utm_campaign%3Dpromo");
			Close();
		}

		private void OnTryRelease(GameObject go)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.othergame&referrer=utm_source%3Dpartner%26utm_medium%3Dbanner%26utm_term%3D277%26utm_campaign%3Dpromo");
			Close();
		}

		/// <summary>
		/// Close runs before the save, so the popup list and current layer are already updated when
		/// the data is written and the application quits.
		/// </summary>
		private void OnExitRelease(GameObject go)
		{
			Close();
			GameRoot.Instance.DataSave("");
			Application.Quit();
		}

		private void OnCancelRelease(GameObject go)
		{
			Close();
		}

		/// <summary>
		/// Replaces the base Escape handling: any Escape press while this popup's object is active
		/// exits at once, with no check of GameRoot.CurPop.
		/// </summary>
		protected override void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OnExitRelease(null);
			}
		}
	}
}
