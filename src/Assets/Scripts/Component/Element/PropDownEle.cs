/*
 * Builds one selectable prop slot in an NGUI list. Initial creates a background, an image button
 * and a coin price row under a child "PropDown" object, and callers then assign Index, CoinCost
 * and the sprite. Releasing the button reports Index through the Select delegate, with false as
 * the second argument. Initial must run before CoinCost or SetSprite is used, because both write
 * to widgets that it creates.
 */
using Assets.Scripts.Util;
using System;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
    public class PropDownEle : MonoBehaviour
    {
        public int Index;
        private int _coinCost;
        public int CoinCost
        {
            get
            {
                return _coinCost;
            }
            set
            {
                _coinCost = value;
                // The label text is written before the sign check, so a negative cost still
                // updates the text even though the row is then hidden; for example, -1 sets the
                // text to "-1" and deactivates both the icon and the label.
                costLabel.text = _coinCost.ToString();

                if (CoinCost < 0)
                {
                    costSprite.gameObject.SetActive(false);
                    costLabel.gameObject.SetActive(false);
                }
            }
        }
        public Action<int, bool> Select;
        private GameObject propGo;
        private GameObject btnGo;
        private ButtonEle btnEle;

        private GameObject costGo;
        private UI2DSprite costSprite;
        private UILabel costLabel;

        // Use this for initialization
        protected void Start()
        {

        }
        public void Initial()
        {
            propGo = base.gameObject.AddGo("PropDown");
            propGo.transform.localPosition = new Vector3(0, 10f, 0);
            UI2DSprite bgSprite = propGo.AddUISprite("UISprite", null, 2, new Vector2(0, -14f));
            bgSprite.GetComponent<UIWidget>().width = 140;
            bgSprite.GetComponent<UIWidget>().height = 150;
            // UIDragScrollView on the background and on the button's back sprite lets a drag that
            // starts on this slot scroll the enclosing list instead of stopping at the slot.
            bgSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>();

            //按钮
            btnGo = propGo.AddGo("btnGo");
            btnEle = btnGo.AddComponent<ButtonEle>();
            btnEle.Initialize(4, new Vector2(0, 0), Res.SpriteGet("Protack", "btn_line1"), null, null, false);
            btnEle.IsPlaySound = false;
            btnEle._backSprite.gameObject.AddComponent<UIDragScrollView>();
            btnEle.OnRelease += OnBtnRelease;

            costGo = propGo.AddGo("costGo");
            costSprite = costGo.AddUISprite("icon", Res.SpriteGet("Protack", "jinbi"), 0, new Vector2(-52, 0f));
            costSprite.transform.localPosition = new Vector3(-5f, -68f, 0);

            costLabel = costGo.AddTTLabel("costLabel", Res.Arial, 22, new Vector2(0, 0));
            costLabel.fontStyle = FontStyle.Bold;
            costLabel.pivot = UIWidget.Pivot.Left;
            costLabel.color = new Color(255 / 255f, 230 / 255F, 0 / 255f);
            costLabel.effectStyle = UILabel.Effect.Outline8;
            costLabel.effectColor = new Color(0, 0, 0, 0.19f);
            // Placeholder text shown until CoinCost is first assigned.
            costLabel.text = "12";
            costLabel.transform.localPosition = new Vector3(2f, -68f, 0);
        }
        public void SetSprite(Sprite inSprite)
        {
            btnEle.Sprite = inSprite;
        }

        private void OnBtnRelease(GameObject go)
        {
            if (Select != null)
            {
                Select(Index, false);
            }
        }
        // Update is called once per frame
        protected void Update()
        {

        }
    }
}
