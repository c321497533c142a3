/*
 * Builds a prop button from a ButtonEle child and a count label, and forwards presses to
 * PressAction. Intial must run before SetCount, since it creates numberLabel. SetCount then shows
 * or hides this object according to the count.
 */
namespace Assets.Scripts.Component.Element
{
    using Assets.Scripts.Util;
    using System;
    using UnityEngine;

    public class PropBtnEle : MonoBehaviour
    {
        /// <summary>
        /// The last value passed to SetCount; a count of zero or below keeps this object inactive.
        /// </summary>
        public int _count;
        public ButtonEle buttonEle;
        public UILabel numberLabel;

        public Action PressAction;

        protected void Start()
        {

        }
        public void Intial(int type, Vector3 pos)
        {
            transform.localPosition = pos;

            //---
            buttonEle = gameObject.AddGo("btn").AddComponent<ButtonEle>();

            // Only types 1, 3, 4, 5 and 7 initialise the ButtonEle with an icon at half scale. The
            // other listed types, and any unlisted number, leave it uninitialised but still wire
            // its events below.
            switch (type)
            {
                //寒冰
                case 1:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_bomb"));
                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                //IndexShuffle
                case 2:
                    break;
                //BaiDa
                case 3:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_baida"));
                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                //Electricity
                case 4:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_lightning"));
                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                //铁球
                case 5:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_iron_ball"));
                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                //IndexRowDrop
                case 6:
                    break;
                //相同
                case 7:
                    buttonEle.Initialize(2, new Vector2(0, 0), Res.SpriteGet("PlayScreen", "prop_remove_same"));
                    buttonEle.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                //Random
                case 8:
                    break;
                //Dandan
                case 9:
                    break;
                //单列
                case 10:
                    break;
                //Around
                case 11:
                    break;
                //PropInglobRoomBubble
                case 12:
                    break;
            }

            // The drag-out and release handlers are hooked but have empty bodies, so only a press
            // leads anywhere.
            buttonEle.OnPress += OnButtonPress;
            buttonEle.OnDragOut += OnButtonDragOut;
            buttonEle.OnRelease += OnButtonRelease;

            // The label sits at (16.4, -16.4) from this object's origin. It shows blue text from
            // (0, 139, 243) over 255 with a white Outline8 effect.
            numberLabel = gameObject.AddTTLabel("number", Res.Arial, 18, new Vector2(16.4f, -16.4f));
            numberLabel.text = "0";
            numberLabel.color = new Color(0f, 139 / 255.0f, 243 / 255.0f);
            numberLabel.effectStyle = UILabel.Effect.Outline8;
            numberLabel.effectColor = new Color(1f, 1f, 1f);
        }

        public void SetCount(int count)
        {
            _count = count;

            // The label text is updated in both branches, so it is already correct when a later
            // positive count reactivates the object.
            if (_count > 0)
            {
                gameObject.SetActive(true);
                numberLabel.text = _count.ToString();
            }
            else
            {
                gameObject.SetActive(false);
                numberLabel.text = _count.ToString();
            }
        }

        private void OnButtonPress(GameObject go)
        {
            // PressAction is optional; if nothing has been assigned, a press is ignored.
            if (PressAction != null)
            {
                PressAction();
            }
        }

        private void OnButtonDragOut(GameObject go)
        {
        }

        private void OnButtonRelease(GameObject go)
        {
        }

        protected void Update()
        {
        }
    }
}
