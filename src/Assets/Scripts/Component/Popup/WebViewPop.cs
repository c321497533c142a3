/*
 * Darkens the screen while a web view is open. Show registers OnClose as the web view manager's
 * close callback, so closing the web view also closes this popup. Pressing Escape closes both the
 * popup and the web view.
 */
using Assets.Scripts.Util;
using System;
using UnityEngine;

namespace Assets.Scripts.Component.Popup
{
	public class WebViewPop : Pop
	{
		private static WebViewPop _instance;

		public override void Initialize()
		{
			base.Initialize();
			this.Intial();
		}

		public void Intial()
		{
			// Adds a full-screen mask at depth 2, sized to the first UIRoot and tinted 70% opaque
			// black.
			base.gameObject.AddUISprite("bgMask", "TRoot", "white10_10", 2, new Vector2(0f, 0f), new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false).color = new Color(0f, 0f, 0f, 0.7f);
		}

		public override void Show(bool autoClose = false)
		{
			base.Show(autoClose);
			// This assignment overwrites any CloseAction registered earlier.
			UnityWebViewManager.CloseAction = this.OnClose;
			UnityWebViewManager.Instance.Show();
		}

		public override void Close()
		{
			base.Close();
		}

		private void OnCloseRelease(GameObject go)
		{
			this.Close();
			UnityWebViewManager.Instance.Close();
		}

		private void OnClose()
		{
			this.Close();
		}

		protected override void Update()
		{
			// Checked every frame; Escape closes the popup and then asks the manager to close the
			// web view.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				this.OnCloseRelease(null);
			}
		}

		public static WebViewPop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}
				_instance = UIRoot.list[0].gameObject.AddGo("WebViewPop", "POP").AddComponent<WebViewPop>();
				_instance.Initialize();
				return _instance;
			}
		}
	}
}
