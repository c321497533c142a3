/*
 * Turns a single UI sprite into a button with press, drag-out and release callbacks. Initialize
 * creates a child sprite, hooks its three touch triggers to the private handlers, and picks the
 * click sound. It has to run before the Sprite setter or any touch, because _backSprite and
 * _buttonGo are only assigned there. A press swaps in the pressed sprite, shrinks the child, plays
 * the sound and raises OnPress. A drag-out restores the look and sets OnReleaseCancel, so the next
 * release does nothing. While the component is disabled, all three handlers return at once.
 */
using System;
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element {
    public class ButtonEle : MonoBehaviour {
        //  Public Fields
        public bool IsPlaySound = true;
        /// <summary>
        /// When true, a press scales the child to 0.86 and a drag-out or release scales it back to
        /// 1.
        /// </summary>
        public bool _autoEffect;
        // Private Fields
        GameObject _buttonGo;
        /// <summary>
        /// Public so that other code can attach children to the button's sprite object, as
        /// ClassicLevelEle does.
        /// </summary>
        public UI2DSprite _backSprite;
        Sprite _sprite;
        Sprite _pressSprite;
        string _pressSound;

        /// <summary>
        /// The setter writes straight into _backSprite, so it needs Initialize to have run first.
        /// </summary>
        public Sprite Sprite {
            get { return _sprite; }
            set {
                _sprite = value;
                _backSprite.sprite2D = _sprite;
            }
        }

        /// <summary>
        /// Only stores the sprite; it is shown from the next press onward.
        /// </summary>
        public Sprite PressSprite {
            get { return _pressSprite; }
            set { _pressSprite = value; }
        }

        public Action<GameObject> OnPress;
        public Action<GameObject> OnDragOut;
        /// <summary>
        /// Set to true by a drag-out and cleared by the next press. While it is true, the release
        /// handler skips the restore and OnRelease.
        /// </summary>
        public bool OnReleaseCancel;
        public Action<GameObject> OnRelease;
        /// <summary>
        /// pos is a local position. pressSound must be a key of Res.AudioClips; null or empty falls
        /// back to "button_click".
        /// </summary>
        public void Initialize(int depth, Vector2 pos, Sprite sprite, Sprite pressSprite = null
            , string pressSound = null, bool autoEffect = true) {
            gameObject.transform.localPosition = pos;
            _autoEffect = autoEffect;
            _sprite = sprite;
            _pressSprite = pressSprite;
            _backSprite =
            gameObject.AddUISprite("_buttonGo", sprite, depth, new Vector3(0, 0, 0))
            .AddPressDragOutReleaseTrigger(new EventDelegate(OnPressed), new EventDelegate(OnDragOuted), new EventDelegate(OnReleased));

            _buttonGo = _backSprite.gameObject;
            _backSprite.sprite2D = sprite;
            // The empty check means an empty string never reaches the audio dictionary lookup.
            if (string.IsNullOrEmpty(pressSound)) {
                _pressSound = "button_click";
            } else {
                _pressSound = pressSound;
            }
        }

        void OnPressed() {
            if (!enabled) {
                return;
            }

            if (_pressSprite != null) {
                _backSprite.sprite2D = _pressSprite;
            }
            if (_autoEffect) {
                _buttonGo.transform.localScale = new Vector3(0.86f, 0.86f, 0.86f);
            }
            // The sound plays only when the global sound setting and this button's IsPlaySound are
            // both on.
            if (CommonSetting.Instance.IsSound && IsPlaySound) {
                AudioSource.PlayClipAtPoint(Res.AudioClips[_pressSound], transform.position);
            }
            // Clears any earlier drag-out, so this press can finish with a normal release.
            OnReleaseCancel = false;
            if (OnPress != null) {
                OnPress(gameObject);
            }
        }

        void OnDragOuted() {

            if (!enabled) {
                return;
            }

            if (_sprite != null) {
                _backSprite.sprite2D = _sprite;
            }
            if (_autoEffect) {
                _buttonGo.transform.localScale = new Vector3(1, 1, 1);
            }
            OnReleaseCancel = true;
            if (OnDragOut != null) {
                OnDragOut(gameObject);
            }
        }

        void OnReleased() {
            if (!enabled) {
                return;
            }
            // After a drag-out, the look was already restored in OnDragOuted, so the release is
            // dropped without raising OnRelease.
            if (OnReleaseCancel) {
                return;
            }
            if (_sprite != null) {
                _backSprite.sprite2D = _sprite;
            }
            if (_autoEffect) {
                _buttonGo.transform.localScale = new Vector3(1, 1, 1);
            }
            if (OnRelease != null) {
                OnRelease(gameObject);
            }
        }

        // Update is called once per frame
        protected void Update() {
        }
    }
}
