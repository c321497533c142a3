/*
 * Animates a spinning gold coin that pops up from one point, flies to another and then destroys
 * itself. Initialize loads twelve frames and queues the tweens, and Update cycles the frames every
 * 0.03 seconds. When the flight ends, OnComplete fires CompleteAction.
 */
using UnityEngine;
using Assets.Scripts.Util;
using System.Collections.Generic;
using System;
using DG.Tweening;
namespace Assets.Scripts.Component.Element
{
    public class GoldCoinEle : MonoBehaviour
    {
        #region Field
        /// <summary>
        /// Time per animation frame, so the twelve frames loop about every 0.36 seconds.
        /// </summary>
        private const float spriteFrameDelayDefault = 0.03f;

        private int index;

        private float spriteFrameDelay;

        private List<Sprite> SpriteList;

        private UI2DSprite uiSprite;

        public Action CompleteAction;
        #endregion

        // Use this for initialization
        void Start()
        {
         
        }
        #region Pubilc Method
        public void Initialize(Vector3 curPosition,Vector3 tarPosition)
        {
            SpriteList = new List<Sprite>();
            for (int i = 0; i < 12; i++)
            {
                SpriteList.Add(Res.SpriteGet("PlayScreen", "goldcoin_" + i));
            }
            index = 0;
            spriteFrameDelay = spriteFrameDelayDefault;
            uiSprite = gameObject.AddUISprite("Sprite", SpriteList[0], 120, new Vector2(0, 0));
            transform.localScale = new Vector3(0f, 0f, 1f);
            // curPosition is a world position, while tarPosition is used as a local position. The
            // coin grows to 0.8 and drops 44 units in 0.3 s, holds for 0.6 s, then shrinks to 0.4
            // and flies for 0.4 s, ending 1.3 s after the start.
            transform.position = curPosition;
            transform.DOScale(new Vector3(0.8f, 0.8f,1f), 0.3f);
            // The drop is measured from localPosition after the world position above has been
            // applied.
            transform.DOLocalMoveY(transform.localPosition.y - 44f, 0.3f);
            transform.DOScale(new Vector3(0.4F, 0.4F, 1f), 0.4F).SetDelay(0.3F+0.6F);
            transform.DOLocalMove(tarPosition, 0.4F).SetDelay(0.3F+0.6F).OnComplete(OnComplete);
        }
        
        public void OnComplete()
        {
            if (CompleteAction != null)
            {
                // The callback runs before the object is hidden and destroyed.
                CompleteAction();
            }
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        #endregion

        // Update is called once per frame
        void Update()
        {
            if (spriteFrameDelay > 0)
            {   
                spriteFrameDelay -= Time.deltaTime;
            }
            else
            {
                index += 1;
                // After frame 11 the index wraps back to frame 0.
                if (index > SpriteList.Count - 1)
                {
                    index = 0;
                }
                uiSprite.sprite2D = SpriteList[index];
                spriteFrameDelay = spriteFrameDelayDefault;
            }
        }
    }
}
