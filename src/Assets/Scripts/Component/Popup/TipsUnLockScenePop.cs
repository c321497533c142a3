/*
 * Shows a popup that offers to unlock a scene for coins. Instance creates the popup once under the
 * first UIRoot, and Initialize builds the mask, the background, the message label, the coin
 * counter and three buttons. Intial must run with a scene index from 2 to 5 before Show, because
 * only Intial sets curSceneData, which the unlock handler reads. On unlock, a short balance opens
 * the store; otherwise the popup closes, the cost is deducted and UnlockAction receives the scene
 * serial. Store balance changes come back through CoinRefresh, which updates the counter and then
 * calls CoinRefreshAction.
 */
namespace Assets.Scripts.Component.Popup
{
	using Assets.Scripts.Component.Element;
	using Assets.Scripts.Component.Page;
	using Assets.Scripts.Data;
	using Assets.Scripts.Util;
	using System;
	using UnityEngine;

	public class TipsUnLockScenePop : Pop
	{
		private static TipsUnLockScenePop _instance;
		public int SceneIndex;
		/// <summary>
		/// Only Intial assigns this, and only for indexes 2 to 5; OnUnlockRelease reads its
		/// PayUnlockNeed and SceneSerial.
		/// </summary>
		public SceneData curSceneData;
		private GameObject Container;
		private GameObject BuyMoreContainer;
		private UILabel contentLabel;
		private NumberEle coinNumberEle;
		private GameObject coinAddGo;
		/// <summary>
		/// Called from CoinRefresh after the counter target is updated, so the opener can refresh
		/// its own coin display.
		/// </summary>
		public Action CoinRefreshAction;
		/// <summary>
		/// Receives the unlocked scene's SceneSerial as a string, and only after the coins have
		/// been deducted.
		/// </summary>
		public Action<string> UnlockAction;

		public override void Initialize()
		{
			base.Initialize();
			this.Container = base.gameObject.AddGo("Container", string.Empty);
			this.IntialBuyMore();
		}

		public void IntialBuyMore()
		{
			this.BuyMoreContainer = this.Container.AddGo("BuyMore", string.Empty);
			// The mask is sized to the first UIRoot's manual width and height and tinted
			// half-transparent black below; its click trigger has an empty delegate, so taps on
			// the mask do nothing.
			UI2DSprite bgMask = this.BuyMoreContainer.AddUISprite("bgMask", "TRoot", "white10_10", 0, new Vector2(0f, 0f), new Vector4(2f, 2f, 2f, 2f), new Vector2(UIRoot.list[0].manualWidth, UIRoot.list[0].manualHeight), false);
			bgMask.color = new Color(0f, 0f, 0f, 0.5f);
			bgMask.AddClickTrigger(new EventDelegate());
			// The background goes under Container, not BuyMoreContainer, so it is a sibling of the
			// mask rather than its child.
			UI2DSprite bg = this.Container.AddUISprite("bg", "choose_bg", "unlock_bg", 0, new Vector2(0f, 0f), false);
			UI2DSprite star = bg.gameObject.AddUISprite("star", "choose_bg", "star2", 0, new Vector2(-3.4f, 113.2f), false);
			this.contentLabel = bg.gameObject.AddTTLabel("contentLabel", Res.Arial, 24f, new Vector2(0f, 0f), 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			this.contentLabel.fontStyle = FontStyle.Bold;
			// The pivot is switched from Center to Left after creation, so the localPosition below
			// places the label's left edge.
			this.contentLabel.pivot = UIWidget.Pivot.Left;
			this.contentLabel.color = new Color(1f, 1f, 1f);
			this.contentLabel.spacingX = 1;
			this.contentLabel.spacingY = 6;
			this.contentLabel.transform.localPosition = new Vector3(-175.1f, 78.9f);
			this.contentLabel.text = string.Empty;
			UI2DSprite coinSprite = bg.gameObject.AddUISprite("coinSprite", "TRoot", "coins", 0, new Vector2(0f, -17f), false);
			this.coinNumberEle = coinSprite.gameObject.AddGo("coinLabel", string.Empty).AddComponent<NumberEle>();
			this.coinNumberEle.Initialize();
			this.coinNumberEle.transform.localPosition = new Vector3(0f, -2.6f, 0f);
			this.coinNumberEle.numberLabel.trueTypeFont = Res.Arial;
			this.coinNumberEle.numberLabel.fontSize = 28;
			this.coinNumberEle.numberLabel.color = new Color(1f, 0.90196f, 0f);
			this.coinNumberEle.numberLabel.fontStyle = FontStyle.Bold;
			this.coinNumberEle.numberLabel.effectStyle = UILabel.Effect.Shadow;
			this.coinNumberEle.numberLabel.pivot = UIWidget.Pivot.Center;
			// Shows the balance as it is at build time; Intial sets it again each time the popup
			// is prepared.
			this.coinNumberEle.SetNumber(PlayerData.Instance.Coins);
			this.coinAddGo = coinSprite.gameObject.AddGo("coinAddGo", string.Empty);
			ButtonEle btnCoinAdd = this.coinAddGo.AddComponent<ButtonEle>();
			btnCoinAdd.Initialize(2, new Vector2(77.3f, 2.8f), Res.SpriteGet("Protack", "btn_add", false), Res.SpriteGet("Protack", "btn_add_on", false), null, true);
			btnCoinAdd.OnRelease += this.OnCoinAddRelease;
			ButtonEle btnUnlock = bg.gameObject.AddGo("btnUnlock", string.Empty).AddComponent<ButtonEle>();
			btnUnlock.Initialize(2, new Vector2(-107.1f, -110.8f), Res.SpriteGet("TRoot", "btn_unlock", false), null, null, true);
			btnUnlock.OnRelease += this.OnUnlockRelease;
			ButtonEle btnClose = bg.gameObject.AddGo("btnClose", string.Empty).AddComponent<ButtonEle>();
			btnClose.Initialize(2, new Vector2(98.3f, -110.8f), Res.SpriteGet("TRoot", "btn_no", false), null, null, true);
			btnClose.OnRelease += this.OnCloseRelease;
		}

		public void Intial(int Index)
		{
			this.SceneIndex = Index;
			// Any other index only updates SceneIndex; the label, the coin count and curSceneData
			// keep their values from the previous call.
			if ((this.SceneIndex >= 2) && (this.SceneIndex <= 5))
			{
				this.curSceneData = ClassicGameData.Instance.SceneDataGet(this.SceneIndex);
				string content = string.Empty;
				// Builds three lines from localized words: two indented phrases, then a third
				// phrase, then the cost wrapped in NGUI colour markup [ffe600]…[-] followed by a
				// fourth phrase.
				content = (content + "    " + Res.WordsGet("words_2", "UnlockTips_1", false)) + "       " + Res.WordsGet("words_2", "UnlockTips_2", false);
				content = content + "\n" + Res.WordsGet("words_2", "UnlockTips_3", false);
				content = content + "\n[ffe600]" + this.curSceneData.PayUnlockNeed.ToString() + " [-]" + Res.WordsGet("words_2", "UnlockTips_4", false);
				this.contentLabel.text = content;
				this.coinNumberEle.SetNumber(PlayerData.Instance.Coins);
			}
		}

		public override void Show(bool autoClose = true)
		{
			base.Show(autoClose);
		}

		private void CoinRefresh()
		{
			this.coinNumberEle.tarNumber = PlayerData.Instance.Coins;
			if (this.CoinRefreshAction != null)
			{
				this.CoinRefreshAction();
			}
		}

		private void OnCoinAddRelease(GameObject go)
		{
			// Each call replaces the store's BalanceChangedAction, so only this popup's
			// CoinRefresh is notified of later balance changes.
			StorePop.Instance.Show(true);
			StorePop.Instance.BalanceChangedAction = this.CoinRefresh;
		}

		private void OnUnlockRelease(GameObject go)
		{
			// Example: with 50 coins and a cost of 100, the store opens and nothing is deducted.
			// With 150 coins, the popup closes first, the balance drops to 50, and then
			// UnlockAction runs.
			if (PlayerData.Instance.Coins < this.curSceneData.PayUnlockNeed)
			{
				this.OnCoinAddRelease(null);
			}
			else
			{
				this.Close();
				PlayerData.Instance.Coins -= this.curSceneData.PayUnlockNeed;
				if (this.UnlockAction != null)
				{
					this.UnlockAction(this.curSceneData.SceneSerial.ToString());
				}
			}
		}

		private void OnCloseRelease(GameObject go)
		{
			this.Close();
		}

		protected override void Update()
		{
			base.Update();
		}

		public static TipsUnLockScenePop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}
				// The popup is created and initialized only on first access; later calls return
				// the same component.
				_instance = UIRoot.list[0].gameObject.AddGo("TipsUnLockScenePop", "POP").AddComponent<TipsUnLockScenePop>();
				_instance.Initialize();
				return _instance;
			}
		}
	}
}
