using UnityEngine;
using Assets.Scripts.Util;
using System;
using System.Collections.Generic;
namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 序列帧行为
    /// </summary>
    public class FrameEle : MonoBehaviour
    {
        #region Public Field

        /// <summary>
        /// 默认时间延迟
        /// </summary>
        public float SpriteFrameDelayDefault = 0.03f;
        /// <summary>
        /// 终帧留定延迟
        /// </summary>
        public float SpriteFrameEndDelayDefault;
        /// <summary>
        /// 行为类
        /// </summary>
        public UI2DSprite uiSprite;
        /// <summary>
        /// 完成回调
        /// </summary>
        public Action CompleteAction;
        #endregion

        #region Private Field
        /// <summary>
        /// index is the frame currently shown. The two delays are countdowns in seconds.
        /// </summary>
        private int index;
        private float spriteFrameDelay;
        private float spriteFrameEndDelay;
        /// <summary>
        /// 动画序列
        /// </summary>
        private List<Sprite> SpriteList;
        /// <summary>
        /// 是否循环播放
        /// </summary>
        private bool isLoop = true;
        #endregion
       

        // Use this for initialization
        void Start()
        {
         
        }

        #region Pubilc Method

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize(int depth, List<Sprite> spriteList, bool loop = true)
        {
            isLoop = loop;
            SpriteList = spriteList;
            index = 0;
            spriteFrameDelay = SpriteFrameDelayDefault;
            // Needs at least one sprite, or indexing the first one throws.
            uiSprite = gameObject.AddUISprite("FrameGo", SpriteList[0], depth, new Vector2(0, 0));
            uiSprite.gameObject.transform.localEulerAngles = new Vector3(0f,0f, 0f);
        }

        /// <summary>
        /// 播放完毕
        /// </summary>
        public void OnComplete()
        {
            if (CompleteAction != null)
            {
                CompleteAction();
            }
            // The callback runs while the object is still active. SetActive(false) stops further
            // Updates, and Destroy takes effect later.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        #endregion

        // Update is called once per frame
        void Update()
        {
            //等待延迟...
            if (SpriteFrameEndDelayDefault > 0)
            {
                // The hold starts after a wrap, when the frame at index 0 is already showing. It
                // blocks the per-frame countdown until it runs out.
                if (spriteFrameEndDelay > 0)
                {
                    spriteFrameEndDelay -= Time.deltaTime;
                    return;
                }
            }
            
            // At most one frame advances per Update, so at low frame rates playback runs slower
            // than one frame per 0.03 s.
            if (spriteFrameDelay > 0)
            {   
                spriteFrameDelay -= Time.deltaTime;
            }
            else
            {
                index++;
                if (index > SpriteList.Count - 1)
                {
                    //如果不是循环播放，则在播放最后一针时回调播放结束
                    if (!isLoop)
                    {
                        // OnComplete does not return early. The rest of this Update still runs and
                        // sets frame 0 before the object goes away.
                        OnComplete();
                    }
                    spriteFrameEndDelay = SpriteFrameEndDelayDefault;
                    index = 0;
                }
                uiSprite.sprite2D = SpriteList[index];
                spriteFrameDelay = SpriteFrameDelayDefault;
            }
        }
    }
}
