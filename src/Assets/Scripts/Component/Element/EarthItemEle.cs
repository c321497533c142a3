/*
 * One planet on the selection wheel, built as two ButtonEle children, a normal one and a locked
 * one. IsLock keeps exactly one of them active. Initialize gives the planet a serial, a position
 * and the wheel angle that brings it into selection. Releasing either button reports the planet
 * through SelectAction when it is unlocked, or opens the unlock popup when it is locked. A
 * completed unlock clears the lock in ClassicGameData and then reports the planet as selected.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Effect;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
namespace Assets.Scripts.Component.Element
{
    public class EarthItemEle : MonoBehaviour
    {
        #region Public Field

        /// <summary>
        /// 场景编号
        /// </summary>
        public int SceneSerial = 1;
        /// <summary>
        /// 场景选中时候的旋转角度
        /// </summary>
        public float SceneRotation;
        /// <summary>
        /// 场景数据 连带星星数据
        /// </summary>
        public SceneData SceneData;
        /// <summary>
        /// 消息回报1
        /// </summary>
        public Action<EarthItemEle> SelectAction;

        #endregion

        #region Private Field

        /// <summary>
        /// 星球行为
        /// </summary>
        private GameObject earthItem;
        /// <summary>
        /// 星球行为
        /// </summary>
        private ButtonEle Scene_Ele;
        /// <summary>
        /// 星球被锁行为
        /// </summary>
        private ButtonEle Scene_Lock;
        
        /// <summary>
        /// 是否被锁上
        /// </summary>
        private bool isLock = true;
        

        #endregion

        #region Pubilc Property

        /// <summary>
        /// 是否被锁上属性
        /// </summary>
        public bool IsLock
        {
            // The setter touches both buttons, so it may only be used after Initialize has created
            // them.
            set
            {
                isLock = value;
                if (isLock)
                {
                    Scene_Ele.gameObject.SetActive(false);
                    Scene_Lock.gameObject.SetActive(true);
                }
                else
                {
                    Scene_Ele.gameObject.SetActive(true);
                    Scene_Lock.gameObject.SetActive(false);
                }
            }
            get { return isLock; }
        }

        #endregion
        // Use this for initialization
        void Start()
        {

        }

        #region Public Method

        //初始化
        public void Initialize(int index)
        {
            earthItem = this.gameObject.AddGo("earthItem");
            SceneSerial = index;

            // Serials 1 to 5 are spaced 72 degrees apart (360 / 5), with SceneRotation equal to
            // (serial - 1) * 72. Any other index puts the item at the origin and leaves
            // SceneRotation at its current value.
            switch (index)
            {
                case 1:
                    //上方
                    earthItem.transform.localPosition = new Vector3(-24.4f, 139f);
                    SceneRotation = 0f;
                    break;
                case 2:
                    //右上方
                    earthItem.transform.localPosition = new Vector3(125.4f, 91.5f);
                    SceneRotation = 72f;
                    break;
                case 3:
                    //右下方
                    earthItem.transform.localPosition = new Vector3(123.6f, -56.1f);
                    SceneRotation = 144f;
                    break;
                case 4:
                    //左下方
                    earthItem.transform.localPosition = new Vector3(-33f, -105.8f);
                    SceneRotation = 216f;
                    break;
                case 5:
                    //左上方
                    earthItem.transform.localPosition = new Vector3(-147.8f, 0.9f);
                    SceneRotation = 288f;
                    break;
                default:
                    earthItem.transform.localPosition = new Vector3(0f, 0f);
                    break;

            }

            // Sprite names are built from SceneSerial; for example, serial 2 uses btn_scene_2 and
            // btn_scene_2_on. The locked button below uses the _locked variants.
            Scene_Ele = earthItem.AddGo("Scene_1").AddComponent<ButtonEle>();
            Scene_Ele.Initialize(12, new Vector2(0, 0), Res.SpriteGet("choose_bg", string.Format("btn_scene_{0}",SceneSerial)), Res.SpriteGet("choose_bg", string.Format("btn_scene_{0}_on", SceneSerial)), null, false);
            Scene_Ele.OnPress += OnScene_ElePress;
            Scene_Ele.OnDragOut += OnScene_EleDragOut;
            Scene_Ele.OnRelease += OnScene_EleRelease;

            Scene_Lock = earthItem.AddGo("Scene_Lock").AddComponent<ButtonEle>();
            Scene_Lock.Initialize(12, new Vector2(0, 0), Res.SpriteGet("choose_bg", string.Format("btn_scene_{0}_locked",  SceneSerial)), Res.SpriteGet("choose_bg", string.Format("btn_scene_{0}_locked_on", SceneSerial)),null,false);
            // Both buttons share the same handlers, so OnScene_EleRelease decides by IsLock which
            // action follows.
            Scene_Lock.OnPress += OnScene_ElePress;
            Scene_Lock.OnDragOut += OnScene_EleDragOut;
            Scene_Lock.OnRelease += OnScene_EleRelease;

            // Called last because the setter needs both buttons. Every planet starts locked until
            // EarthEle.Intial applies the scene data.
            IsLock = true;
        }

        /// <summary>
        /// 场景初始化
        /// </summary>
        public void Intial()
        {
           
        }
        #endregion

        #region Private Method

        //行为——按下
        private void OnScene_ElePress(GameObject go)
        {
        }
        private void OnScene_EleDragOut(GameObject go)
        {
        }
        //行为——按上
        private void OnScene_EleRelease(GameObject go)
        {
            //解锁提示
            if (!IsLock)
            {
                // EarthEle sets SelectAction to its EarthItemSelect.
                if (SelectAction != null)
                {
                    SelectAction(this);
                }
            }
            else
            {
                // The popup is given this scene's serial and UnLockCompelte as its UnlockAction.
                TipsUnLockScenePop.Instance.Intial(SceneSerial);
                TipsUnLockScenePop.Instance.UnlockAction = UnLockCompelte;
                TipsUnLockScenePop.Instance.Show(true);
            }
        }

        #endregion
        /// <summary>
        /// 场景解锁
        /// </summary>
        /// <param name="itemId"></param>
        public void UnLockCompelte(string itemId)
        {
            // Marks the shared scene data unlocked and paid for, switches to the normal button,
            // and selects the planet as if it had been tapped.
            SceneData sceneData = ClassicGameData.Instance.SceneDataGet(SceneSerial);
            sceneData.IsLocked = false;
            sceneData.IsPayUnlock = true;
            IsLock = false;
            SelectAction(this);
        }
       
        // Update is called once per frame
        void Update()
        {

        }
    }

}
