/*
 * Wraps a ButtonEle as a shoot button that flickers while it is held: pressing sets isEffect, and
 * Update then calls FrameAction to cycle through two highlight sprites. Dragging out or releasing
 * stops the flicker and restores the base sprite, and only a release invokes ReleaseAction. Intial
 * must run first, since it creates the button and the sprite list.
 */
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 发射按钮
    /// </summary>
    public class ShootBtnEle : MonoBehaviour
    {
        private const float spriteFrameDelayDefault = 0.1F;
        private bool isEffect = false;
        private int index = 0;
        /// <summary>
        /// Seconds left before the next frame swap; starting at 0 makes the first held frame swap
        /// immediately.
        /// </summary>
        private float spriteFrameDelay = 0f;
        private List<Sprite> spriteList;
        private Sprite sprite;
        private ButtonEle buttonEle;
        public Action ReleaseAction;
        // Use this for initialization
        protected void Start()
        {

        }
        public void Intial()
        {
            spriteList = new List<Sprite>();
            spriteList.Add(Res.SpriteGet("PlayScreen", "btn_shoot_on_0", true));
            spriteList.Add(Res.SpriteGet("PlayScreen", "btn_shoot_on_1", true));
            sprite = Res.SpriteGet("PlayScreen", "btn_shoot", true);

            buttonEle = base.gameObject.AddGo("Shoot").AddComponent<ButtonEle>();
            buttonEle.Initialize(2, new Vector2(0, 0), sprite);
            buttonEle.OnPress += OnButtonPress;
            buttonEle.OnDragOut += OnButtonDragOut;
            buttonEle.OnRelease += OnButtonRelease;
        }
        private void OnButtonPress(GameObject go)
        {
            isEffect = true;
        }
        private void OnButtonDragOut(GameObject go)
        {
            isEffect = false;
            buttonEle.Sprite = sprite;
        }
        private void OnButtonRelease(GameObject go)
        {
            isEffect = false;
            buttonEle.Sprite = sprite;

            if (ReleaseAction != null)
            {
                ReleaseAction();
            }
        }
        // Update is called once per frame
        protected void Update()
        {
            if (isEffect)
            {
                FrameAction();
            }
        }
        public void FrameAction()
        {
            if (spriteList != null && spriteList.Count > 0)
            {
                // The countdown subtracts the frame time, so swaps follow real time rather than
                // the frame count.
                if (spriteFrameDelay > 0)
                {
                    spriteFrameDelay -= Time.deltaTime;
                }
                else
                {
                    // index persists across presses and wraps after the last sprite; with two
                    // sprites and a start of 0, the swaps show index 1, then 0, then 1, one every
                    // 0.1 seconds.
                    index++;
                    if (index > spriteList.Count - 1)
                    {
                        index = 0;
                    }
                    buttonEle.Sprite = spriteList[index];
                    spriteFrameDelay = spriteFrameDelayDefault;
                }
            }
        }
    }
}
