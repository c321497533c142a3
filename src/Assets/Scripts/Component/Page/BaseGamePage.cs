/*
 * Builds a layered game screen and runs the shared per-frame loop for game pages. Initialize
 * creates four clipped panels stacked by render queue and fills them with background sprites, a
 * pause button, the role and the battery views. IntialGame must run after it, because it writes
 * the chosen scene, role and battery into those objects. Update polls the primary button each
 * frame, moves the cursor to the input's world position and calls virtual hooks that subclasses
 * fill in. The background cycles through five image sets: BgChangeDetection fades the current
 * layers out over the next ones, and BgComplete then reloads both sets one step further on.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Util;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Element;

namespace Assets.Scripts.Component.Page 
{
	public partial class BaseGamePage : PageBase 
	{
	    /// <summary>
	    /// Show sets this to the page when it is displayed and clears it when the page is hidden.
	    /// </summary>
	    public static BaseGamePage Current;
		
	    protected SceneType sceneType;
	    protected RoleType roleType;
	    protected BatteryType batteryType;
	
	    public UIPanel backContainer;
	    public UIPanel middleContainer;
	    public UIPanel gameContainer;
	    public UIPanel frontContainer;
		
	    protected UI2DSprite blank;
		
	    protected UI2DSprite bgnext;//background next
	    protected UI2DSprite bg_upnext;//background up next
	    protected UI2DSprite bg_upnext_l;//background left up next
	    protected UI2DSprite bg_upnext_r;//background right up next
	    protected UI2DSprite bg_upnext_d;//background down up next

	    protected UI2DSprite bg;//background
	    protected UI2DSprite bg_up;//background  up
	    protected UI2DSprite bg_up_l;//background left up
	    protected UI2DSprite bg_up_r;//background right up
	    protected UI2DSprite bg_up_d;//background down up

	    protected int bgScore;//每次背景状态转换累加的参数
	    /// <summary>
	    /// Holds 1 to 5. The next layers always hold set bgIndex+1, with 5 wrapping to 1.
	    /// </summary>
	    protected int bgIndex; //背景图片索引

	    protected ButtonEle btnPause;
	
	    protected GameObject roleGo; 
	    protected Vector3 roleGoIntialPosition = new Vector3(0f,0f,0f);
	    protected RolePlayEle rolePlayEle;
	
	    protected GameObject batteryAndBubbleGo;
		protected Vector3 batteryAndBubbleGoIntialPosition = new Vector3(0f,0f,0f);

		protected GameObject batteryGo;
	    protected BatteryPlayEle batteryPlayEle;

		protected GameObject batteryVGo;
		protected BatteryPlayVEle batteryPlayVEle;

		public GameObject batteryPlayLineVGo;
		public BatteryPlayLineVEle batteryPlayLineVEle;


		public  GameObject  shootBtnGo;
	
	    public SceneData CurSceneData;
	    public SceneLevelData CurSceneLevelData;
		public int CurSceneSerial = -1;
		public int CurLevelSerial = -1;
	
	    public  GameObject cursorGo;
	    public  GameObject gameObjContainer;
	
	    private Vector3 posInput;
	    private Vector3 posCursor;
	    
	    public override void Initialize()
	    {
	        base.Initialize();
	
	
	        //容器初始化
	        {
	            // The starting render queues (1000, 3000, 3600, 4000) draw the back, middle, game
	            // and front panels in that order. All four clip softly to the same 480 by 800
	            // region.
	            backContainer = gameObject.AddGo("BackContainer")
	                .AddComponent<UIPanel>();
	            backContainer.renderQueue = UIPanel.RenderQueue.StartAt;
	            backContainer.startingRenderQueue = 1000;
	            backContainer.clipping = UIDrawCall.Clipping.SoftClip;
	            backContainer.baseClipRegion = new Vector4(0f, 0f, 480f, 800f);
				
				middleContainer = gameObject.AddGo("MiddleContainer")
					.AddComponent<UIPanel>();
				middleContainer.renderQueue = UIPanel.RenderQueue.StartAt;
				middleContainer.startingRenderQueue = 3000;
				middleContainer.clipping = UIDrawCall.Clipping.SoftClip;
				middleContainer.baseClipRegion = new Vector4(0f, 0f, 480f, 800f);
				
	            gameContainer = gameObject.AddGo("gameContainer")
					.AddComponent<UIPanel>();
	            gameContainer.renderQueue = UIPanel.RenderQueue.StartAt;
	            gameContainer.startingRenderQueue = 3600;
	            gameContainer.clipping = UIDrawCall.Clipping.SoftClip;
	            gameContainer.baseClipRegion = new Vector4(0f, 0f, 480f, 800f);
	
	            frontContainer = gameObject.AddGo("frontContainer")
	                .AddComponent<UIPanel>();
	            frontContainer.renderQueue = UIPanel.RenderQueue.StartAt;
	            frontContainer.startingRenderQueue = 4000;
	            frontContainer.clipping = UIDrawCall.Clipping.SoftClip;
	            frontContainer.baseClipRegion = new Vector4(0f, 0f, 480f, 800f);
	
	            // bgnext sits at depth 0 under bg at depth 1, so fading bg out reveals the next
	            // image beneath it.
	            bgnext = backContainer.gameObject.AddUISprite("bgnext", "Background", "Scene_2_1", 0);
	            bg = backContainer.gameObject.AddUISprite("bg", "Background", "Scene_1_1", 1);

	            // The next overlay pieces use depth 99, so the current pieces at depth 100 cover
	            // them. Pivots and positions pin each piece to an edge of the 480 by 800 region:
	            // top at y 400, bottom at y -400, and the lower corners at x ±240, y -260.
	            bg_upnext = frontContainer.gameObject.AddUISprite("bg_upnext", "Background", "Scene_2_2_01", 99);
	            bg_upnext.pivot = UIWidget.Pivot.Top;
	            bg_upnext.transform.localPosition = new Vector3(0f, 400f, 0f);

	            bg_upnext_l = frontContainer.gameObject.AddUISprite("bg_upnext_l", "Background", "Scene_2_2_02", 99);
	            bg_upnext_l.pivot = UIWidget.Pivot.BottomLeft;
	            bg_upnext_l.transform.localPosition = new Vector3(-240f, -260f, 0f);

	            bg_upnext_r = frontContainer.gameObject.AddUISprite("bg_upnext_r", "Background", "Scene_2_2_03", 99);
	            bg_upnext_r.pivot = UIWidget.Pivot.BottomRight;
	            bg_upnext_r.transform.localPosition = new Vector3(240f, -260f, 0f);

	            bg_upnext_d = frontContainer.gameObject.AddUISprite("bg_upnext_d", "Background", "Scene_2_2_04", 99);
	            bg_upnext_d.pivot = UIWidget.Pivot.Bottom;
	            bg_upnext_d.transform.localPosition = new Vector3(0f, -400f, 0f);

	            bg_up = frontContainer.gameObject.AddUISprite("bg_up", "Background", "Scene_1_2_01", 100);
	            bg_up.pivot = UIWidget.Pivot.Top;
	            bg_up.transform.localPosition = new Vector3(0f, 400f, 0f);

	            bg_up_l = frontContainer.gameObject.AddUISprite("bg_up_l", "Background", "Scene_1_2_02", 100);
	            bg_up_l.pivot = UIWidget.Pivot.BottomLeft;
	            bg_up_l.transform.localPosition = new Vector3(-240f, -260f, 0f);

	            bg_up_r = frontContainer.gameObject.AddUISprite("bg_up_r", "Background", "Scene_1_2_03", 100);
	            bg_up_r.pivot = UIWidget.Pivot.BottomRight;
	            bg_up_r.transform.localPosition = new Vector3(240f, -260f, 0f);
	
	            bg_up_d = frontContainer.gameObject.AddUISprite("bg_up_d", "Background", "Scene_1_2_04", 100);
	            bg_up_d.pivot = UIWidget.Pivot.Bottom;
	            bg_up_d.transform.localPosition = new Vector3(0f, -400f, 0f);

	            btnPause = frontContainer.
	                gameObject.
	                    AddGo("btnPause").
	                    AddComponent<ButtonEle>();
	            btnPause.Initialize(102, new Vector2(208f, 375f), 
									Res.SpriteGet("PlayScreen", "btn_pause"));
	            btnPause.OnRelease += OnPauseRelease;
				
	            // The role prefab is cloned and shown as Roundy until IntialGame applies the
	            // selected role. It is parented to the middle panel, placed 20 units right of the
	            // configured Roundy position and drawn at half size.
	            roleGo = GameObject.Instantiate(Res.GameObjects["Role"]);
				rolePlayEle = roleGo.GetComponent<RolePlayEle>();
				rolePlayEle.Intial();
				rolePlayEle.SetRole(RoleType.Roundy);
				middleContainer.gameObject.AddGo(roleGo, "Role");
				roleGoIntialPosition = (Vector3) ( RoleBatteryConfig.RolePosition[RoleType.Roundy] );
				roleGoIntialPosition += new Vector3(20f , 0, 0f);
				roleGo.transform.localPosition = roleGoIntialPosition;
				roleGo.transform.localScale = new Vector3(0.5f ,0.5f , 1f);

	            // The battery views share one parent in the game panel, so they move together; the
	            // vertical line view starts inactive.
	            batteryAndBubbleGo = gameContainer.gameObject.AddGo("batteryAndBubbleGo");

		        batteryGo = batteryAndBubbleGo.AddGo("battery");
		        batteryPlayEle = batteryGo.AddComponent<BatteryPlayEle>();
		        batteryPlayEle.Intial();

				batteryVGo = batteryAndBubbleGo.AddGo("batteryV");
				batteryPlayVEle = batteryVGo.AddComponent<BatteryPlayVEle>();
				batteryPlayVEle.Intial();

				batteryPlayLineVGo = batteryAndBubbleGo.AddGo("lineVGo");
				batteryPlayLineVGo.gameObject.SetActive (false);
				batteryPlayLineVEle = batteryPlayLineVGo.AddComponent<BatteryPlayLineVEle>();
				batteryPlayLineVEle.Intial();


	            // The cursor is drawn at a thousandth of its size, so it tracks input without
	            // showing at normal scale.
	            UI2DSprite spr = gameContainer.gameObject.AddUISprite("cursor", "TRoot", "lizi1", 100);
	            cursorGo = spr.gameObject;
	            cursorGo.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
	
	
	            gameObjContainer = gameContainer.gameObject.AddGo("gameObjContainer");
				
	            Input.GetMouseButtonDown(0);
	        }
	    }
	
	    //初始化游戏注入资源信息
	    public virtual void IntialGame()
	    {
	        //背景
			sceneType = (SceneType)System.Enum.Parse(typeof(SceneType), RoleBatteryData.Instance.SceneSelected.Name);
	        // Enum.Parse throws if a selected item's Name is not a member name of the matching
	        // enum, for scene, role and battery alike.
	        roleType = (RoleType)System.Enum.Parse(typeof(RoleType), RoleBatteryData.Instance.RoleSelected.Name);
	        batteryType = (BatteryType)System.Enum.Parse(typeof(BatteryType), RoleBatteryData.Instance.BatterySelected.Name);
			
			// Only the jungle scene reloads its first two image sets and the game music. For other
			// scene types the sprites keep whatever they already show.
			if( sceneType == SceneType.JUNGLE)
			{
				bgnext.sprite2D = Res.SpriteGet("Background", "Scene_2_1");
				bg.sprite2D = Res.SpriteGet("Background", "Scene_1_1");
				
				bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_2_2_01");
				bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_2_2_02");
				bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_2_2_03");
				bg_upnext_d.sprite2D = Res.SpriteGet("Background", "Scene_2_2_04");
				
				bg_up.sprite2D = Res.SpriteGet("Background", "Scene_1_2_01");
				bg_up_l.sprite2D = Res.SpriteGet("Background", "Scene_1_2_02");
				bg_up_r.sprite2D = Res.SpriteGet("Background", "Scene_1_2_03");
				bg_up_d.sprite2D = Res.SpriteGet("Background", "Scene_1_2_04");
				GameRoot.Instance.BgClipGame = Res.AudioClips["background1"];
			}

			// The next layers start transparent and inactive under opaque current layers, matching
			// bgIndex 1 with set 2 waiting beneath it.
			bgnext.alpha = 0;
			bg_upnext.alpha = 0;
			bg_upnext_l.alpha = 0;
			bg_upnext_r.alpha = 0;
			bg_upnext_d.alpha = 0;
			
			bgnext.gameObject.SetActive (false);
			bg_upnext.gameObject.SetActive (false);
			bg_upnext_l.gameObject.SetActive (false);
			bg_upnext_r.gameObject.SetActive (false);
			bg_upnext_d.gameObject.SetActive (false);
			 
			bg.alpha = 1;
			bg_up.alpha = 1;
			bg_up_l.alpha = 1;
			bg_up_r.alpha = 1;
			bg_up_d.alpha = 1;
			
			bgScore = 0;
			bgIndex = 1;
	
	        //角色
	        rolePlayEle.SetRole(roleType);
	
	        batteryPlayEle.SetBattery(batteryType);
	    }
	
	    public override void Show(bool dispaly)
	    {
	        base.Show(dispaly);
	        if (dispaly)
	        {
	            Current = this;
				//游戏音乐背景要与主音乐相同且主音乐设置要求打开
	            if (CommonSetting.Instance.IsMusic &&
	                GameRoot.Instance.BgMusic.clip != GameRoot.Instance.BgClipGame)
	            {
	                // Comparing clips first means showing the page again keeps the track playing
	                // instead of restarting it.
	                GameRoot.Instance.BgMusic.clip = GameRoot.Instance.BgClipGame;
	                GameRoot.Instance.BgMusic.loop = true;
	                GameRoot.Instance.BgMusic.Play();
	            }
	        }
	        else
	        {
	            Current = null;
	        }
	    }
	
	    //每次长消除超过50000为一个状态阶段
	    protected void BgChangeDetection()
	    {
	        // Only the jungle scene cycles. Example: with bgIndex 5 and bgScore 50000, the score
	        // resets and bgIndex wraps to 1, so set 1, already loaded into the next layers, is
	        // revealed.
	        if (bgScore >= 50000 && sceneType==SceneType.JUNGLE)
	        {
	            bgScore = 0;
	            bgIndex += 1;
	            if (bgIndex > 5) bgIndex = 1;

	            // The current layers are forced opaque and tweened to alpha 0 over one second,
	            // while the next layers are made active beneath them. BgComplete is attached to
	            // the bg and bg_up tweens.
	            bg.alpha = 1;
	            DOTween.To(() => bg.alpha, x => bg.alpha = x, 0f, 1f).OnComplete(BgComplete);
	            bgnext.alpha = 1;
	            bgnext.gameObject.SetActive(true);
	            bg_up.alpha = 1;
	            bg_up_l.alpha = 1;
	            bg_up_r.alpha = 1;
	            bg_up_d.alpha = 1;
	            DOTween.To(() => bg_up.alpha, x => bg_up.alpha = x, 0f, 1f).OnComplete(BgComplete);
	            DOTween.To(() => bg_up_l.alpha, x => bg_up_l.alpha = x, 0f, 1f);
	            DOTween.To(() => bg_up_r.alpha, x => bg_up_r.alpha = x, 0f, 1f);
	            DOTween.To(() => bg_up_d.alpha, x => bg_up_d.alpha = x, 0f, 1f);
	         
	            // The next overlay pieces are not tweened; they wait at full alpha under the
	            // fading current pieces.
	            bg_upnext.alpha = 1;
	            bg_upnext_l.alpha = 1;
	            bg_upnext_r.alpha = 1;
	            bg_upnext_d.alpha = 1;
	            bg_upnext.gameObject.SetActive(true);
	            bg_upnext_l.gameObject.SetActive(true);
	            bg_upnext_r.gameObject.SetActive(true);
	            bg_upnext_d.gameObject.SetActive(true);
	        }
	    }
	    
	    /// <summary>
	    /// Runs when a fade ends. It loads set bgIndex into the current layers at full alpha, so
	    /// the screen looks unchanged, then loads the following set into the next layers and hides
	    /// them. Example: bgIndex 3 gives Scene_3 current and Scene_4 next, and bgIndex 5 gives
	    /// Scene_1 next.
	    /// </summary>
	    protected void BgComplete()
		{
			int bgIndexNext = bgIndex+1;
			if( bgIndexNext>5 )
			bgIndexNext = 1;
			bg.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndex+"_1");
			bg.alpha = 1;
			
			bg_up.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndex+"_2_01");
			bg_up.alpha = 1;
			bg_up_l.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndex+"_2_02");
			bg_up_l.alpha = 1;
			bg_up_r.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndex+"_2_03");
			bg_up_r.alpha = 1;
			bg_up_d.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndex+"_2_04");
			bg_up_d.alpha = 1;
			
			bgnext.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndexNext+"_1");
			bgnext.alpha = 1;
			bgnext.gameObject.SetActive(false);
			
			bg_upnext.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndexNext+"_2_01");
			bg_upnext.alpha = 1;
			bg_upnext.gameObject.SetActive(false);
			bg_upnext_l.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndexNext+"_2_02");
			bg_upnext_l.alpha = 1;
			bg_upnext_l.gameObject.SetActive(false);
			bg_upnext_r.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndexNext+"_2_03");
			bg_upnext_r.alpha = 1;
			bg_upnext_r.gameObject.SetActive(false);
			bg_upnext_d.sprite2D = Res.SpriteGet("Background", "Scene_"+bgIndexNext+"_2_04");
			bg_upnext_d.alpha = 1;
			bg_upnext_d.gameObject.SetActive(false);
			
		}
	    
	    /// <summary>
	    /// Opens the pause popup; subclasses may override this to add their own handling.
	    /// </summary>
	    protected virtual void OnPauseRelease(GameObject go)
	    {
	        PausePop.Instance.Show(false);
	    }
	
	    /// <summary>
	    /// These are empty hooks for subclasses. Update calls them after moving the cursor to the
	    /// input position.
	    /// </summary>
	    protected virtual void OnPressed()
	    {
	
	    }
	
	    protected virtual void OnMoved()
	    {
	    }
	
	    protected virtual void OnReleased()
	    {
	    }
	
	    /// <summary>
	    /// On the press frame both the down check and the held check are true, so OnPressed is
	    /// followed by OnMoved in that same frame. Each branch is skipped while the camera is null.
	    /// GameUpdate runs every frame whether or not there was input.
	    /// </summary>
	    protected override void Update()
	    {
	        //left mouse touch --> pc, android, iphone
	        posInput = Input.mousePosition;
	        if (Input.GetMouseButtonDown(0) && GameRoot.Instance.Camera.camera != null)
	        {
	            posCursor = GameRoot.Instance.Camera.camera.ScreenToWorldPoint(posInput);
	            cursorGo.transform.position = posCursor;
	            OnPressed();
	        }
	        if (Input.GetMouseButton(0) && GameRoot.Instance.Camera.camera != null)
	        {
	            posCursor = GameRoot.Instance.Camera.camera.ScreenToWorldPoint(posInput);
	            cursorGo.transform.position = posCursor; 
	            OnMoved();
	        }
	        if (Input.GetMouseButtonUp(0) && GameRoot.Instance.Camera.camera != null)
	        {
	            posCursor = GameRoot.Instance.Camera.camera.ScreenToWorldPoint(posInput);
	            cursorGo.transform.position = posCursor; 
	            OnReleased();
	        }
	        GameUpdate();
	    }
	
	    /// <summary>
	    /// A per-frame hook for subclasses, called after input handling.
	    /// </summary>
	    protected virtual void GameUpdate()
	    {
	
	    }
	}
}
