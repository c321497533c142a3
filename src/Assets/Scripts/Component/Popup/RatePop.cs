/*
 * Rating-request popup with a dimming mask, a title and two buttons, created lazily as a single
 * instance. Every showing stamps the show time into CommonSetting and saves it. The rate button
 * grants a one-time coin reward guarded by IsRated, saves, opens the store listing and closes,
 * while skip only closes. The cancel handlers tint a button's back sprite between a normal and a
 * pressed shade.
 */
#region

using Assets.Scripts.Component.Element;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Res = Assets.Scripts.Util.Res;
using UnityEngine;
using System;

#endregion

namespace Assets.Scripts.Component.Popup
{
	public class RatePop : Pop
	{

		private static RatePop _instance;

		private UI2DSprite bg;
		private UI2DSprite title;

		private ButtonEle btnGreat;
		private ButtonEle btnSkip;

		/// <summary>
		/// Normal and pressed tints for a close button's back sprite, written as 0–255 channel
		/// values divided by 255.
		/// </summary>
		private readonly Color _closeButtonColor = new Color(219f/255f, 194f/255f, 131f/255f);
		private readonly Color _closeButtonPressedColor = new Color(93f/255f, 42f/255f, 8f/255f);

		public RatePop()
		{ 
		}

		public static RatePop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}

				_instance = UIRoot.list[0].gameObject.AddGo("RatePop", "POP").AddComponent<RatePop>();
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
			var bgMask = gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f),
			                                    new Vector4(2f, 2f, 2f, 2f),
			                                    new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
			bgMask.color = new Color(0, 0, 0, 0.7f);

			bg = gameObject.AddUISprite("bg", "RateScreen", "bg", 1, new Vector2(0, 0), false);
			title = bg.gameObject.AddUISprite("title", "RateScreen", "title_rating", 2, new Vector2(0, 125), false);
			title.transform.localScale = Vector3.one * 0.8f;
			btnGreat = bg.gameObject.AddGo("btnGreat").AddComponent<ButtonEle>();
			btnGreat.Initialize(2, new Vector2(0, -115), "RateScreen".SpriteGet("btn_rate"), null, null, true);
			btnGreat.OnRelease += OnRateRelease;
			btnGreat.transform.localScale = Vector3.one * 0.7f;
			btnSkip = bg.gameObject.AddGo("btnSkip").AddComponent<ButtonEle>();
			btnSkip.Initialize(2, new Vector2(170, 140), "RateScreen".SpriteGet("btn_close"), null, null, true);
			btnSkip.OnRelease += OnSkipRelease;
			btnSkip.transform.localScale = Vector3.one * 0.7f;
		}

		/// <summary>
		/// The current local time is stamped on every showing and saved at once, so the stamp
		/// persists even if the app exits while the popup is open.
		/// </summary>
		public override void Show(bool autoClose = true)
		{
			base.Show(autoClose);
			CommonSetting.Instance.LastRateScreenShowTime = System.DateTime.Now;
			GameRoot.Instance.DataSave("CommonSetting");
		}

		public override void Close()
		{
			base.Close();
		}

		private void OnCancelRelease()
		{
			Close();
		}
		
		/// <summary>
		/// The normal tint is restored before closing, so the single reused instance does not
		/// reappear with the pressed color.
		/// </summary>
		private void OnCancelRelease(GameObject go)
		{
			go.GetComponent<ButtonEle>()._backSprite.color = _closeButtonColor;
			OnCancelRelease();
		}

		private void OnCancelPress(GameObject go)
		{
			go.GetComponent<ButtonEle>()._backSprite.color = _closeButtonPressedColor;
		}

		private void OnCancelDragout(GameObject go)
		{
			go.GetComponent<ButtonEle>()._backSprite.color = _closeButtonColor;
		}

		/// <summary>
		/// The 30-coin reward and its save happen only on the first rating; later presses just open
		/// the store and close. Both PlayerData and CommonSetting change, which matches the
		/// combined save key.
		/// </summary>
		private void OnRateRelease(GameObject go)
		{
			if (!CommonSetting.Instance.IsRated)
			{
				CommonSetting.Instance.IsRated = true;
				PlayerData.Instance.Coins += 30;
				GameRoot.Instance.DataSave("PlayerData_CommonSetting");
			}
			Application.OpenURL("market://details?id=com.example.bubblegame");
			Close();
		}

		/// <summary>
		/// Builds a support mail subject from the operating system name and the device identifier,
		/// with spaces replaced by dots, then opens a mailto link with an empty body.
		/// </summary>
		private void OnWorseRelease(GameObject go)
		{
			string subject = string.Format("PuzzleGame.{0}.support:{1}-{2}-{3}",
			                                      SystemInfo.operatingSystem.Replace(" ", "."),
			                                      SystemInfo.deviceUniqueIdentifier.Replace(" ", "."),
			                                      string.Empty,
			                                      "1.3.0.0");
			Application.OpenURL(string.Format("mailto:support@puzzlegame.example?subject={0}&body={1}", subject, string.Empty));
		}

		private void OnSkipRelease(GameObject go)
		{
			Close();
		}
	}
}
