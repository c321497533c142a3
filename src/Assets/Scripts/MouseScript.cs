/*
 * Drives a mouse icon that periodically pops up from below the screen, bounces, hides again, and
 * opens MousePanel when tapped. Update runs a timed state machine, with discoverTime as the
 * countdown to the next step. From None, UnDiscover starts a coroutine that fetches a web page,
 * and only a successful request raises the mouse into Up. Up, UpDown and Stay then play the rise,
 * bounce and hide tweens. Update also credits any pending mouse reward when GameConfig.CheckMouse
 * is set.
 */
using System.Collections;

using Assets.Scripts.Data;
using Assets.Scripts.Util;

using DG.Tweening;

using UnityEngine;

public class MouseScript:MonoBehaviour {

	private RectTransform mTransform;



	private MouseState state = MouseState.None;

	/// <summary>
	/// Static, so the countdown is shared by all instances and outlives them.
	/// </summary>
	public static float discoverTime = 0;
	float showTime;

	void Start()
	{
		mTransform=this.GetComponent<RectTransform>();
		Init();
		showTime = 5;
		discoverTime = showTime;
		// Forces a first reward check, so a reward left in PlayerData is credited.
		GameConfig.CheckMouse = true;
	}

	private void OnDestroy()
	{
		StopCoroutine(CheckNetwork());
	}

	public void OnClick()
	{
		AudioSource.PlayClipAtPoint (Res.AudioClips ["mouseclick"], Vector3.one);
		GameObject panel=Instantiate(Resources.Load("Prefabs/MousePanel")) as GameObject;
		panel.transform.SetParent(this.transform.parent,false);
		mTransform.DOKill(false);
		// Hides the mouse after a short delay on unscaled time, because the panel stops scaled
		// time.
		mTransform.DOAnchorPosY(-97, 0.15f).SetDelay(0.2f).SetUpdate(true);
		discoverTime = showTime;
		state = MouseState.None;
	}

	WWW www;
	bool networkCheckDue;
	private void Init()
	{
		// A random x from -180 to 179, keeping the current height.
		mTransform.anchoredPosition=new Vector2(UnityEngine.Random.Range(-180,180),mTransform.anchoredPosition.y);
	}

	void Update()
	{
        // While play is not showing, the mouse is parked hidden at y -97, its tweens are killed
        // and the cycle restarts from None. discoverTime does not advance meanwhile.
        if (!GameConfig.IsPlayShow)
        {
            mTransform.anchoredPosition = new Vector2(mTransform.anchoredPosition.x, -97);
            mTransform.DOKill(false);
			state = MouseState.None;
			return;
		}
		if (GameConfig.CheckMouse)
		{
			GameConfig.CheckMouse = false;
			// Only type "0" adds coins, but the pending reward is cleared either way, so it is
			// credited at most once.
			if (!string.IsNullOrEmpty(PlayerData.Instance.MouseType) && PlayerData.Instance.MouseCount > 0)
			{
				if (PlayerData.Instance.MouseType == "0")
				{
					PlayerData.Instance.Coins += PlayerData.Instance.MouseCount;
				}
				PlayerData.Instance.MouseType = string.Empty;
				PlayerData.Instance.MouseCount = 0;
			}
		}
		discoverTime-=Time.deltaTime;
		if(discoverTime>=0)
			return;
		if (state == MouseState.None)
		{
			state = MouseState.UnDiscover;
			// networkCheckDue makes UnDiscover start a single coroutine, because the coroutine
			// clears it on entry.
			networkCheckDue = true;
		}
		else if (state == MouseState.UnDiscover)
		{
			if(networkCheckDue)
				StartCoroutine(CheckNetwork());

		}
		else if (state == MouseState.Up)
		{
			state = MouseState.UpDown;
			mTransform.DOAnchorPosY(15, 0.15f);
			// Waits out the 0.15 s rise plus one second before bouncing.
			discoverTime = 0.15f + 1f;
		}
		else if (state == MouseState.UpDown)
		{
			state = MouseState.Stay;
			AudioSource.PlayClipAtPoint (Res.AudioClips ["mousejump"], Vector3.one);
			// Three bursts of eight 0.12 s yoyo steps, about 0.96 s each, start at 0, 2.2 and 4.5
			// s; the next step follows after 8 s.
			mTransform.DOAnchorPosY(35, 0.12f).SetLoops(8, LoopType.Yoyo);
			mTransform.DOAnchorPosY(35, 0.12f).SetLoops(8, LoopType.Yoyo).SetDelay(2.2f);
			mTransform.DOAnchorPosY(35, 0.12f).SetLoops(8, LoopType.Yoyo).SetDelay(4.5f).OnStart(delegate()
			{ 
				AudioSource.PlayClipAtPoint (Res.AudioClips ["mousejump"], Vector3.one);
			});

			discoverTime = 8;
		}
		else if (state == MouseState.Stay)
		{
			mTransform.DOAnchorPosY(25, 0.25f).OnComplete (delegate () {
				mTransform.DOAnchorPosY(-97, 0.15f).SetDelay(0.2f);
			});
			state = MouseState.None;
			discoverTime = showTime;
		}
	}
	IEnumerator CheckNetwork()
	{
		networkCheckDue = false;
		// A successful fetch moves the mouse to a new random x and raises it, and Up follows after
		// 0.15 s. On failure the state returns to None, and because discoverTime is already
		// negative, UnDiscover is entered again on the next frame.
		using (www = new WWW("http://m.facebook.com/login"))
		{
			yield return www;
			if (www != null && string.IsNullOrEmpty(www.error))
			{
				Init();
				mTransform.DOAnchorPosY(40, 0.15f);
				AudioSource.PlayClipAtPoint (Res.AudioClips ["mousecall"], Vector3.one);
				state = MouseState.Up;
				discoverTime = 0.15f;
			}
			else
			{
				state = MouseState.None;
			}

		}
	}
}
