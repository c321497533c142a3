/*
 * Drives one cell of the classic level-select grid. Initialize builds a 120×146 drag-scrollable
 * container holding a ButtonEle, a glow sprite, the level number label and three hidden stars. Set
 * binds the cell to scene and level data from ClassicGameData, applies the lock state and sprite,
 * and shows stars and the glow from the best star count. Intial returns a cell to the locked,
 * starless state so it can be reused. Releasing an unlocked cell opens ChosePropertyPop for that
 * level, and Update pulses the glow while it is visible. Initialize must run before Set, Intial or
 * the first Update.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Popup;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Component.Element {

    /// <summary> ClassicLevel关卡状态类. </summary>
    public class ClassicLevelEle : MonoBehaviour {
        /// <summary> ClassicLevel关卡状态类的场景数. </summary>
        public int CurSceneSerial;
        /// <summary> ClassicLevel对应的场景顺序数. </summary>
        public int CurSceneLevelSerial;
        /// <summary> 场景类. </summary>
        public SceneData CurSceneData;
        /// <summary> 场景下关卡顺序类. </summary>
        public SceneLevelData CurSceneLevelData;
        /// <summary> 状态类是否锁定. </summary>
        public bool IsLocked = true;
        /// <summary> 选中状态类的事件类. </summary>
        public Action SelectAction;
        /// <summary> ClassicLevel关卡的UI2DSprite对象. </summary>
        UI2DSprite containerSprite;
        /// <summary> ClassicLevel关卡的ButtonEle对象. </summary>
        ButtonEle btnLevel;
        /// <summary> ClassicLevel关卡的UI2DSprite对象. </summary>
        UI2DSprite levelEffectSprite;
        /// <summary> ClassicLevel关卡的UI2DSprite泡泡对象. </summary>
        List<UI2DSprite> starSpriteList;
        /// <summary> 透明度改变的参数. </summary>
        bool tintColorFlag;
        // 使用这个用于初始化 
        protected void Start() {
        }

        /// <summary>初始化ClassicLevel关卡状态类. </summary>
        /// <param name="inLevelSerial">ClassicLevel关卡顺序类.</param>
        public void Initialize(int inLevelSerial) {
            // The container has no sprite of its own, at depth 2. Only its widget size is used
            // below, to give the collider its area.
            containerSprite =
                gameObject.AddUISprite("UISprite", null, 2, new Vector2(0, 0));

            var wdg = containerSprite.GetComponent<UIWidget>();
            wdg.width = 120;
            wdg.height = 146;

            // The collider lets the cell receive touches. UIDragScrollView passes drags on to the
            // scrolling list, so swiping over a cell still scrolls.
            containerSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider();

            btnLevel = containerSprite.gameObject.AddGo("btnSelectEle").AddComponent<ButtonEle>();
            // The button's own click sound is off. OnBtnSelectRelease plays the click itself, and
            // only for unlocked cells, so taps on locked cells stay silent.
            btnLevel.Initialize(4, new Vector2(0, 0), Res.SpriteGet("choose_level", "Scene_1_2"));
            btnLevel.IsPlaySound = false;
            btnLevel.OnRelease += OnBtnSelectRelease;
            // The button sprite sits above the container and takes the touches, so it also needs
            // drag scrolling.
            btnLevel._backSprite.gameObject.AddComponent<UIDragScrollView>();

            // The glow starts hidden. Set shows it only for three or more stars.
            levelEffectSprite = btnLevel._backSprite.gameObject.AddUISprite("levelEffect", Res.SpriteGet("choose_level", "light"), 10, new Vector2(0, 0));
            levelEffectSprite.transform.localPosition = new Vector3(0, 0, 0);
            levelEffectSprite.gameObject.SetActive(false);

            //关卡数显示  38  9 
            var levelLabel = btnLevel._backSprite.gameObject.AddTTLabel(
                "levelLabel", Res.Arial, 38, new Vector2(0, 9));
            levelLabel.effectStyle = UILabel.Effect.Shadow;
            levelLabel.fontStyle = FontStyle.Bold;
            levelLabel.pivot = UIWidget.Pivot.Center;
            levelLabel.color = new Color(1f, 1f, 1f);
            levelLabel.text = inLevelSerial.ToString();


            // The three stars sit in a row at x = -29, 2 and 32, below the label. Set shows the
            // first MaxStarNum of them.
            starSpriteList = new List<UI2DSprite>();

            var starSprite_1 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_1", Res.SpriteGet("choose_level", "star"), 10, new Vector2(0, 0));
            starSprite_1.transform.localPosition = new Vector3(-29, -25, 0);
            starSprite_1.gameObject.SetActive(false);
            starSpriteList.Add(starSprite_1);

            var starSprite_2 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_2", Res.SpriteGet("choose_level", "star"), 10, new Vector2(0, 0));
            starSprite_2.transform.localPosition = new Vector3(2, -25, 0);
            starSprite_2.gameObject.SetActive(false);
            starSpriteList.Add(starSprite_2);

            var starSprite_3 = btnLevel._backSprite.gameObject.AddUISprite("starSprite_3", Res.SpriteGet("choose_level", "star"), 10, new Vector2(0, 0));
            starSprite_3.transform.localPosition = new Vector3(32, -25, 0);
            starSprite_3.gameObject.SetActive(false);
            starSpriteList.Add(starSprite_3);
        }
        /// <summary>初始化ClassicLevel关卡状态类. </summary>
        public void Intial() {
            // Resets only the lock, press effect, glow and stars. The sprite and the bound scene
            // and level data are left as they are. Turning off _autoEffect stops a locked cell
            // from shrinking when pressed.
            IsLocked = true;
            btnLevel._autoEffect = false;
            levelEffectSprite.gameObject.SetActive(false);

            for (int i = 0; i < starSpriteList.Count; i++) {
                var star = starSpriteList[i];
                star.gameObject.SetActive(false);
            }
        }

        /// <summary>设置ClassicLevel关卡状态类. </summary>
        /// <param name="inSceneSerial">ClassicLevel场景的顺序数.</param>
        /// <param name="inSceneLevelSerial">ClassicLevel关卡的顺序数.</param>
        /// <param name="inIsLocked">ClassicLevel关卡的锁定状态.</param>
        /// <param name="inSprite">ClassicLevel关卡的Sprite对象.</param>
        public void Set(int inSceneSerial, int inSceneLevelSerial, bool inIsLocked, Sprite inSprite) {
            CurSceneSerial = inSceneSerial;
            CurSceneLevelSerial = inSceneLevelSerial;
            // The scene serial chooses the scene data and the level serial chooses a level inside
            // it. The stars and the popup arguments both come from these two objects.
            CurSceneData = ClassicGameData.Instance.SceneDataGet(CurSceneSerial);
            CurSceneLevelData = CurSceneData.SceneLevelDataGet(CurSceneLevelSerial);
            IsLocked = inIsLocked;

            // Set only ever turns the press effect on. Turning it off is left to Intial, so a cell
            // should go through Intial before being set again as locked.
            if (!inIsLocked)
            {
                btnLevel._autoEffect = true;
            }
            btnLevel.Sprite = inSprite;

            // Three or more stars turn on the pulsing glow that tintColor animates.
            if (CurSceneLevelData.MaxStarNum >= 3) {
                levelEffectSprite.gameObject.SetActive(true);
            }
            // The upper bound keeps the loop inside the three-entry starSpriteList. A value above
            // 3 shows the glow but no stars, and 0 or less shows nothing. Stars already shown are
            // not hidden here; Intial does that.
            if (CurSceneLevelData.MaxStarNum <= 3) {
                for (int i = 0; i < CurSceneLevelData.MaxStarNum; i++) {
                    var star = starSpriteList[i];
                    star.gameObject.SetActive(true);
                }
            }


        }
        /// <summary>ClassicLevel界面弹出窗口，若是选中ClassicLevel关卡. </summary>
        /// <param name="go">ClassicLevel关卡GameObject对象.</param>
        void OnBtnSelectRelease(GameObject go) {
            // Locked cells ignore the release completely, with no sound and no popup.
            if (IsLocked) {
                return;
            }
            if (CommonSetting.Instance.IsSound) {
                AudioSource.PlayClipAtPoint(Res.AudioClips["button_click"], transform.position);
            }
            //选择关卡弹出窗口
            ChosePropertyPop.Instance.Show(true);
            ChosePropertyPop.Instance.Intial(CurSceneData.SceneName, CurSceneData.SceneSerial, CurSceneLevelData.LevelSerial);

        }
        /// <summary>作用于levelEffectSprite透明度变化. </summary>
        void tintColor() {
            // Same pulse as ChangeEle, but at 1.4 alpha per second between 0.01 and 1. Going from
            // 1 down to 0.01 takes about 0.71 s. Hidden glows are skipped, so their alpha stays
            // where it was.
            if (!levelEffectSprite.gameObject.activeSelf) {
                return;
            }
            if (levelEffectSprite.alpha <= 1f && tintColorFlag) {
                levelEffectSprite.alpha -= 1.4f * Time.deltaTime;
            } else if (levelEffectSprite.alpha <= 1f && !tintColorFlag) {
                levelEffectSprite.alpha += 1.4f * Time.deltaTime;
            }
            if (levelEffectSprite.alpha <= 0.01f && tintColorFlag) {
                levelEffectSprite.alpha = 0.01f;
                tintColorFlag = false;
            }
            if (levelEffectSprite.alpha >= 1f && !tintColorFlag) {
                levelEffectSprite.alpha = 1;
                tintColorFlag = true;
            }
        }
        // Update is called once per frame
        protected void Update() {
            tintColor();
        }
    }
}
