/*
 * Builds a five-planet selection wheel. An earth background sprite doubles as the rotating
 * container for five EarthItemEle planets, and five star-count labels sit at fixed places on the
 * earth object around it. Initialize creates these objects once and must run before any other
 * method. Intial then copies scene data from ClassicGameData into each planet, unlocks scenes by
 * the previous scene's star total, turns the wheel to the last selected planet and fills the
 * labels. Tapping a planet calls EarthItemSelect, which either opens the level page at once or
 * first turns the wheel, refreshes the labels when it stops and opens the page after a
 * punch-scale.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using Assets.Scripts.Component.Page;
using Assets.Scripts.Data;
using Assets.Scripts.Component.Effect;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DG.Tweening;
using Assets.Scripts.Component;
namespace Assets.Scripts.Component.Element
{   
    public class EarthEle : MonoBehaviour
    {
        #region Public Field

        /// <summary>
        /// 当前选中SceneSerial
        /// </summary>
        public int SelectSerial = 1;
        /// <summary>
        /// 选中旋转角度
        /// </summary>
        public float SelectRotation;


        #endregion

        #region Private Field


        /// <summary>
        /// 地球游戏对象
        /// </summary>
        private GameObject earthGo;
        /// <summary>
        /// 星球旋转娃娃
        /// </summary>
        private GameObject earthItemContainerGo;
        /// <summary>
        /// 地球星球
        /// </summary>
        private List<EarthItemEle> EarthItemEleList;
        /// <summary>
        /// 星球排序顺次
        /// </summary>
        private List<int> EarthItemEleOrderIndex;
        /// <summary>
        /// 星星游戏对象
        /// </summary>
        private List<UILabel> StarLabelList;


        #endregion

        #region Private Method

        //获取排序值
        private int getEarthItemEleOrderIndex(int serial)
        {
            // Returns the position of serial in EarthItemEleOrderIndex. The list holds 1 to 5 in
            // order, so serial 3 gives 2. A serial not in the list also gives 0, the same as
            // serial 1.
            int orderIndex = 0;
            for (int i = 0; i < EarthItemEleOrderIndex.Count;i++ )
            {
                if (EarthItemEleOrderIndex[i] == serial)
                {
                    orderIndex = i;
                    break;
                }
            }
            return orderIndex;
        }

        #endregion
        // Use this for initialization
        void Start()
        {

        }

        #region Public Method

        //初始化
        public void Initialize()
        {
            // The earth background is also the parent of the planets, so rotating
            // earthItemContainerGo turns all five planets together. The star labels are added to
            // earthGo instead, so they stay in place.
            earthGo = this.gameObject.AddGo("earthGo");
            UI2DSprite earthBg = earthGo.AddUISprite("earthBg", Res.SpriteGet("choose_bg", "earth_1"), 10, new Vector2(0, 0));
            earthItemContainerGo = earthBg.gameObject;
            //创建星球
            EarthItemEleList = new List<EarthItemEle>();
            // Planet i gets serial i, and EarthItemEle.Initialize places it and sets its wheel
            // angle from that serial. Its select callback comes back to EarthItemSelect.
            for (int i = 1; i <= 5;i++ )
            {
                GameObject go = earthBg.gameObject.AddGo("Item");
                EarthItemEle earthItem = go.AddComponent<EarthItemEle>();
                earthItem.Initialize(i);
                earthItem.SelectAction = EarthItemSelect;
                EarthItemEleList.Add(earthItem);
            }
            // The order of serials around the wheel, which getEarthItemEleOrderIndex reads to work
            // out which fixed label slot each planet sits under after a turn.
            EarthItemEleOrderIndex = new List<int>();
            EarthItemEleOrderIndex.Add(1);
            EarthItemEleOrderIndex.Add(2);
            EarthItemEleOrderIndex.Add(3);
            EarthItemEleOrderIndex.Add(4);
            EarthItemEleOrderIndex.Add(5);
            //创建星星游戏对象
            StarLabelList = new List<UILabel>();
            for (int i = 1; i <= 5; i++)
            {
                // Label slot i-1 sits at a fixed position around the earth, and slot 0 is the
                // topmost one. EarthStarRefreh writes into these slots by offset from the selected
                // planet, not by serial.
                UI2DSprite container = earthGo.AddUISprite("star" + i.ToString(), Res.SpriteGet("choose_bg", "numberofstars"), 16, new Vector2(0, 0));
                switch (i)
                {
                    case 1: container.gameObject.transform.localPosition = new Vector3(-56f, 201f, 0f); break;
                    case 2: container.gameObject.transform.localPosition = new Vector3(184f, 110f, 0f); break;
                    case 3: container.gameObject.transform.localPosition = new Vector3(180f, -117f, 0f); break;
                    case 4: container.gameObject.transform.localPosition = new Vector3(-127f, -172f, 0f); break;
                    case 5: container.gameObject.transform.localPosition = new Vector3(-182f, 81f, 0f); break;
                }
                 
                UILabel starLabel = container.gameObject.AddTTLabel("starLabel", Res.Arial, 16);
                {
                    starLabel.spacingX = 1;
                    starLabel.spacingY = 2;
                    starLabel.fontStyle = FontStyle.Bold;
                    starLabel.pivot = UIWidget.Pivot.Center;
                    // Hex channel values divided by 255 give the 0 to 1 range that Color expects.
                    starLabel.color = new Color(0x7d / 255f, 0xd0 / 255f, 0xfa / 255f, 255f / 255f);
                }

                // A placeholder until Intial or EarthStarRefreh writes real totals.
                starLabel.text = "0/0";
                starLabel.transform.localPosition = new Vector3(5f, -3f);
                StarLabelList.Add(starLabel);
           }
        
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        public void Intial()
        {
            ClassicGameData.Instance.SceneDataUnlockRefresh();
            // Scenes unlock in order: scene i opens when scene i-1 has at least 120 stars. This
            // loop only clears IsLocked and never sets it, so a scene already unlocked stays open.
            // Scene 1 keeps whatever lock state its data holds.
            for (int i = 1; i <= 5; i++)
            {
                SceneData curSceneData = ClassicGameData.Instance.SceneDataGet(i);
                curSceneData.TotalStarNumRefresh();
                SceneData preSceneData = null;
                //解锁上一个场景
                if (i > 1)
                {
                    preSceneData = ClassicGameData.Instance.SceneDataGet(i - 1);
                    preSceneData.TotalStarNumRefresh();
                    if (preSceneData.TotalStarNum >= 120)
                    {
                        curSceneData.IsLocked = false;
                    }
                }

                EarthItemEle ele = EarthItemEleList[i - 1];
                ele.SceneData = curSceneData;
                // The planet's lock display follows the scene data, so ele.IsLock switches between
                // its normal and locked buttons.
                if (!ele.SceneData.IsLocked)
                {
                    ele.IsLock = false;
                }
                else
                {
                    ele.IsLock = true;
                }

            }
            //对之前选中的星球进行居中
            if (SelectSerial != ClassicGameData.Instance.SceneSerialLastSelected)
            {
                // The wheel is only snapped when the stored selection differs from SelectSerial.
                // An out-of-range stored value is first reset to 1, so that it can index
                // EarthItemEleList.
                if (ClassicGameData.Instance.SceneSerialLastSelected < 1 || ClassicGameData.Instance.SceneSerialLastSelected > 5)
                {
                    ClassicGameData.Instance.SceneSerialLastSelected = 1;
                }
                // The angle is set directly, with no tween; for example, stored serial 4 sets the
                // container to 216 degrees.
                EarthItemEle ele = EarthItemEleList[ClassicGameData.Instance.SceneSerialLastSelected - 1];
                SelectSerial = ele.SceneSerial;
                SelectRotation = ele.SceneRotation;
                earthItemContainerGo.transform.localEulerAngles = new Vector3(0f, 0f, SelectRotation);
            }
            EarthStarRefreh();
            

        }
        /// <summary>
        /// 星星数初始化
        /// </summary>
        public void EarthStarIntial()
        {
            // Resets all five labels to zero and hides them, so counts from the old position don't
            // show while the wheel turns.
            for (int i = 0; i < 5;i++)
            {
                UILabel uiLabel = StarLabelList[i];
                uiLabel.text = "0/240";
                uiLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 星星数刷新
        /// </summary>
        public void EarthStarRefreh()
        {
            // Each planet's label slot is its order position minus the selected planet's, wrapped
            // into 0 to 4. With SelectSerial 3 (selectIndex 2), scene 3 lands in slot 0, scene 4
            // in slot 1 and scene 1 in slot -2 + 5 = 3.
            int selectIndex = getEarthItemEleOrderIndex(SelectSerial);
            int index = -1;
            for (int i = 1; i <= 5; i++)
            {
                SceneData tempSceneData = EarthItemEleList[i - 1].SceneData;
                index = getEarthItemEleOrderIndex(tempSceneData.SceneSerial);
                index -= selectIndex;
                if (index < 0)
                {
                    index += 5;
                }
                UILabel uiLabel = StarLabelList[index];
                // A locked scene's label is hidden, but its text is still written below.
                if (!tempSceneData.IsLocked)
                {
                    uiLabel.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    uiLabel.transform.parent.gameObject.SetActive(false);
                }
                tempSceneData.TotalStarNumRefresh();
                // 240 is the fixed maximum shown after each scene's total.
                uiLabel.text = tempSceneData.TotalStarNum.ToString() + "/" + 240;
            }
        }
        /// <summary>
        /// 选中星球反馈
        /// </summary>
        /// <param name="inEarthItemEle"></param>
        public void EarthItemSelect(EarthItemEle inEarthItemEle)
        {
            if (inEarthItemEle == null)
            {
                return;
            }
            //如果二次选中，则进入关卡界面
            if (SelectSerial == inEarthItemEle.SceneSerial)
            {
                // A tap on the planet that is already selected opens the level page at once.
                SelectSerial = inEarthItemEle.SceneSerial;
                SelectRotation = inEarthItemEle.SceneRotation;
                ToChooseLevel();
            }
            else
            {
                SelectSerial = inEarthItemEle.SceneSerial;
                SelectRotation = inEarthItemEle.SceneRotation;
                // Labels are hidden during the turn, because their slots only match the planets
                // again once the turn ends.
                EarthStarIntial();
                // The container turns over 1 second to the planet's SceneRotation, and only then
                // are the labels refreshed for the new slots.
                earthItemContainerGo.transform.DOLocalRotate(new Vector3(0f, 0f, SelectRotation), 1F).OnComplete(EarthStarRefreh);
                // The punch scale waits 1 second for the turn and lasts 0.8 seconds, then opens
                // the level page, so the page appears about 1.8 seconds after the tap.
                inEarthItemEle.transform.DOPunchScale(new Vector3(0.04f, 0.04f, 1f), 0.8f, 1).SetDelay(1).OnComplete(ToChooseLevel);
            }
        }
        /// <summary>
        /// 进入关卡界面
        /// </summary>
        public void ToChooseLevel()
        {
            // Storing the serial lets the next Intial turn the wheel back to this planet. The page
            // is shown before it is initialised with the scene serial.
            ClassicGameData.Instance.SceneSerialLastSelected = SelectSerial;
            ChooseClassicLevelPage.Instance.Show(true);
            ChooseClassicLevelPage.Instance.Intial(SelectSerial);
        }
        #endregion

        // Update is called once per frame
        void Update()
        {

        }
    }
}
