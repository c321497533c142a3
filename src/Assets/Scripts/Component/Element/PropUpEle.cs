/*
 * Manages one purchasable booster slot: how many copies the player adds, the coin total for them,
 * and the widgets that show the count, price, a remove button, a shadow and a glow. Initialize
 * builds the widgets and only then sets PropIndex, PropPrice and PropCount, because the PropCount
 * setter rewrites costLabel, countLabel, removeGo and shadowSprite and would fail before they
 * exist. AddProp, RemoveProp and ClearProp all go through that setter, so each count change
 * recomputes PropCoinCost and refreshes the display. The tap button reports PropIndex through
 * Select, and the remove button clears the count and then calls CoinRefreshAction.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using System;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
    public class PropUpEle : MonoBehaviour
    {
        public SceneData CurSceneData;
        public int PropIndex;
        private int _propCount;
        public int PropCount
        {
            get
            {
                return _propCount;
            }
            set
            {
                _propCount = value;
                ///按照目前的数值计算金币的价格
                PropCoinCost = _propCount * PropPrice;
                // With a zero count the label shows the unit price instead of 0; for example,
                // PropPrice 30 gives "30" at count 0 and "60" at count 2, while PropCoinCost holds
                // 0 and 60.
                costLabel.text = (PropCoinCost == 0) ? PropPrice.ToString() : PropCoinCost.ToString();
                // The coin icon moves further left as the price text gains characters (x at -5,
                // -10 and -15 for one to three characters), while the label stays at x 15; four or
                // more characters leave the icon wherever it was last placed.
                if (costLabel.text.Length == 1)
                {
                    costSprite.transform.localPosition = new Vector3(-5, -80);
                    costLabel.transform.localPosition = new Vector3(15, -80);
                }
                else if (costLabel.text.Length == 2)
                {
                    costSprite.transform.localPosition = new Vector3(-10, -80);
                    costLabel.transform.localPosition = new Vector3(15, -80);
                }
                else if (costLabel.text.Length == 3)
                {
                    costSprite.transform.localPosition = new Vector3(-15, -80);
                    costLabel.transform.localPosition = new Vector3(15, -80);
                }
                countLabel.text = "x" + _propCount.ToString();
                if (_propCount == 0)
                {
                    countLabel.gameObject.SetActive(false);
                    removeGo.gameObject.SetActive(false);
                    shadowSprite.gameObject.SetActive(false);
                }
                else
                {
                    // Slot 2 never makes its count label visible here, since AddProp lets it hold
                    // at most one copy; its remove button and shadow still appear.
                    if (PropIndex != 2)
                    {
                        countLabel.gameObject.SetActive(true);
                    }
                    removeGo.gameObject.SetActive(true);
                    shadowSprite.gameObject.SetActive(true);
                }
            }
        }
        public int PropCoinCost;
        public int PropPrice;
        public GameObject propGo;
        private GameObject addGo;
        private ButtonEle addEle;

        private GameObject removeGo;
        private ButtonEle removeEle;

        private UILabel countLabel;


        private GameObject costGo;
        private UI2DSprite costSprite;
        private UILabel costLabel;

        public TintAlphaEle tintAlphaEle;

        public Action CoinRefreshAction;
        public Action<int, bool> Select;//<int 下标，bool 是否改变大小> 

        public Action UnlockAction;
        public UI2DSprite shadowSprite;
        // Use this for initialization
        protected void Start()
        {

        }

        public void Initialize(int index)
        {
            propGo = base.gameObject.AddGo("PropUp");
            UI2DSprite bgSprite = propGo.AddUISprite("UISprite", null, 2, new Vector2(0, 0));
            bgSprite.GetComponent<UIWidget>().width = 150;
            bgSprite.GetComponent<UIWidget>().height = 140;
            bgSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();

            //按钮
            addGo = propGo.AddGo("addGo");
            addEle = addGo.AddComponent<ButtonEle>();
            addEle.Initialize(4, new Vector2(0, 0), Res.SpriteGet("Protack", "btn_boom1"), null, null, false);
            addEle.IsPlaySound = false;
            addEle._backSprite.gameObject.AddComponent<UIDragScrollView>();
            addEle.OnRelease += OnBtnRelease;

            //按钮
            removeGo = propGo.AddGo("removeGo");
            removeEle = removeGo.AddComponent<ButtonEle>();
            removeEle.Initialize(5, new Vector2(45, 45), Res.SpriteGet("Protack", "btn_close_boosts"), null, null, false);
            removeEle.IsPlaySound = false;
            removeEle._backSprite.gameObject.AddComponent<UIDragScrollView>();
            removeEle.OnRelease += OnRemoveRelease;
            removeGo.transform.localScale = Vector3.one * 0.85f;

            shadowSprite = propGo.AddUISprite("shadow", Res.SpriteGet("Protack", "yinying"), 3, new Vector2(0, -50));


            countLabel = propGo.AddTTLabel("countGo", Res.Arial, 34, new Vector2(0, -38), UIWidget.Pivot.Center);
            countLabel.fontStyle = FontStyle.Bold;
            countLabel.color = Color.white;
            countLabel.effectStyle = UILabel.Effect.Outline;
            countLabel.effectColor = new Color(7 / 255f, 39 / 255f, 91 / 255f);

            costGo = propGo.AddGo("costGo");
            costSprite = costGo.AddUISprite("icon", Res.SpriteGet("Protack", "jinbi"), 0, new Vector2(-10, -80f));
            costSprite.transform.localScale = Vector3.one * 1.3f;

            costLabel = costGo.AddTTLabel("costLabel", Res.Arial, 26, new Vector2(15, -80));
            costLabel.fontStyle = FontStyle.Bold;
            costLabel.pivot = UIWidget.Pivot.Center;
            costLabel.color = new Color(255 / 255f, 230 / 255F, 0 / 255f);
            costLabel.effectStyle = UILabel.Effect.Outline8;
            costLabel.effectColor = new Color(0, 0, 0, 0.19f);

            tintAlphaEle = propGo.AddGo("tintAlphaEle").AddComponent<TintAlphaEle>();
            tintAlphaEle.Initialize(Res.SpriteGet("TRoot", "kuang_glow"), 18, 0.6f);
            tintAlphaEle.transform.localPosition = new Vector3(0, 0, 0);
            // Starts with the glow off, and the setter hides its sprite at once.
            tintAlphaEle.IsTintAlpha = false;

            PropIndex = index;
            // PropIndex is 1-based here: slot 1 reads proTakePrice[0], and an index of 0 would
            // read position -1 and fail.
            PropPrice = GameConfig.proTakePrice[PropIndex - 1];
            // Runs the setter once, which hides the count, the remove button and the shadow and
            // shows the unit price.
            PropCount = 0;
        }
        /// <summary>
        /// 添加道具的份数,默认不添加(考虑到钻头)
        /// </summary>
        /// <param name="index"></param>
        public void AddProp(int index)
        {
            // The cap checks the argument, not PropIndex: passing 2 stops at one copy, and any
            // other value keeps incrementing with no upper bound.
            if (index == 2 && PropCount >= 1)
            {
                return;
            }
            PropCount++;
        }
        /// <summary>
        /// 移除道具的份数
        /// </summary>
        public void RemoveProp()
        {
            // Keeps the count from going below zero, so removing at zero does nothing.
            if (PropCount > 0)
            {
                PropCount--;
            }
        }
        public void ClearProp()
        {
            PropCount = 0;
        }
        public void SetPropSprite()
        {
            // Picks the button image by slot number 1 to 4; any other index falls back to a
            // generic sprite.
            switch (PropIndex)
            {
                case 1:
                    addEle.Sprite = Res.SpriteGet("Protack", "btn_boom1");
                    break;
                case 2:
                    addEle.Sprite = Res.SpriteGet("Protack", "btn_line1");
                    break;
                case 3:
                    addEle.Sprite = Res.SpriteGet("Protack", "btn_baida1");
                    break;
                case 4:
                    addEle.Sprite = Res.SpriteGet("Protack", "btn_lightning1");
                    break;
                default:
                    addEle.Sprite = Res.SpriteGet("Protack", "kuang");
                    break;
            }
        }
        private void OnBtnRelease(GameObject go)
        {
            if (Select != null)
            {
                Select(PropIndex, false);
            }
        }
        private void OnRemoveRelease(GameObject go)
        {
            // Removes every copy at once, not just one, and then lets the owner refresh coin
            // totals.
            ClearProp();
            if (CoinRefreshAction != null)
            {
                CoinRefreshAction();
            }
        }
    }
}
