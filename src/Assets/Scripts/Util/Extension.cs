/*
 * Builds NGUI widgets as children of a GameObject. AddGo is the base step: it names the child,
 * parents it with a reset local transform and gives it a layer. The sprite and label builders each
 * call AddGo, then add and set up one component. AddCollider sizes a box collider to the widget's
 * size at call time, and the trigger builders call it before adding a UIEventTrigger, so a sprite
 * must already have its final size when a trigger is added.
 */
using UnityEngine;

namespace Assets.Scripts.Util
{
    /// <summary>
    /// NGUI and GameObject builders that the pages, popups and elements build their UI with.
    /// </summary>
    public static class Extension
    {
        public static GameObject AddGo(this GameObject parent, string name, string layer = null)
        {
            return parent.AddGo(new GameObject(), name, layer);
        }

        /// <summary>
        /// With worldPositionStays false the child keeps no world placement; the next three lines
        /// then put it exactly on the parent's origin with no rotation and unit scale.
        /// </summary>
        public static GameObject AddGo(this GameObject parent, GameObject child, string name, string layer = null)
        {
            child.name = name;
            child.transform.SetParent(parent.transform, false);
            child.transform.localPosition = Vector3.zero;
            child.transform.localEulerAngles = Vector3.zero;
            child.transform.localScale = Vector3.one;
            // A null or empty layer inherits the parent's layer; any other value is looked up by
            // name.
            SetLayer(child.transform, string.IsNullOrEmpty(layer) ? parent.layer : LayerMask.NameToLayer(layer));
            return child;
        }

        /// <summary>
        /// Recurses depth first, so the layer reaches the object and all its descendants.
        /// </summary>
        static void SetLayer(Transform t, int layer)
        {
            t.gameObject.layer = layer;
            for (int i = 0; i < t.childCount; i++)
                SetLayer(t.GetChild(i), layer);
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string sprite, int depth = 0, Vector2 pos = default(Vector2), bool localized = false)
        {
            // Resolves the sprite through Res.SpriteGet from Resources/Atlas/atlas/sprite, then
            // builds the widget with the Sprite overload.
            return go.AddUISprite(name, atlas.SpriteGet(sprite, localized), depth, pos);
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string sprite, int depth, Vector2 pos, Vector4 border, Vector2 size, bool localized = false)
        {
            // The base overload has already made the sprite pixel perfect; the lines below switch
            // to sliced mode and replace that native size with the given one, truncated by the
            // cast (a 120.7 by 50.2 size gives 120 by 50).
            UI2DSprite ui2DSprite = go.AddUISprite(name, atlas, sprite, depth, pos, localized);
            ui2DSprite.type = UIBasicSprite.Type.Sliced;
            ui2DSprite.border = border;
            ui2DSprite.width = (int)size.x;
            ui2DSprite.height = (int)size.y;
            return ui2DSprite;
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, string atlas, string sprite, int depth, Vector2 pos, UIWidget.Pivot pivot)
        {
            UI2DSprite ui2DSprite = go.AddUISprite(name, atlas, sprite, depth, pos);
            ui2DSprite.pivot = pivot;
            return ui2DSprite;
        }

        public static UI2DSprite AddUISprite(this GameObject go, string name, Sprite sprite, int depth, Vector2 pos)
        {
            UI2DSprite ui2DSprite = go.AddGo(name).AddComponent<UI2DSprite>();
            ui2DSprite.sprite2D = sprite;
            ui2DSprite.depth = depth;
            ui2DSprite.transform.localPosition = pos;
            // Runs after the sprite is assigned, so the widget takes that sprite's native size.
            ui2DSprite.MakePixelPerfect();
            return ui2DSprite;
        }

        public static UILabel AddTTLabel(this GameObject go, string name, Font font, float fontSize, Vector2 pos = default(Vector2), int depth = 100,
            UILabel.Overflow overflow = UILabel.Overflow.ResizeFreely, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            UILabel label = go.AddGo(name).AddComponent<UILabel>();
            label.trueTypeFont = font;
            // The cast truncates, so a size of 24.9 becomes 24.
            label.fontSize = (int)fontSize;
            label.transform.localPosition = pos;
            label.depth = depth;
            label.overflowMethod = overflow;
            label.alignment = alignment;
            label.pivot = pivot;
            return label;
        }

        public static UILabel AddTTLabel(this GameObject go, string name, Font font, float fontSize, Vector2 pos, UIWidget.Pivot pivot)
        {
            // Passes the same depth, overflow and alignment as the defaults of the full overload,
            // changing only the pivot.
            return go.AddTTLabel(name, font, fontSize, pos, 100, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, pivot);
        }

        public static UILabel AddBMLabel(this GameObject go, string name, UIFont font, int fontSize, Vector2 pos = default(Vector2))
        {
            // Unlike the TrueType builder, this sets no depth, overflow, alignment or pivot,
            // leaving the component's defaults.
            UILabel label = go.AddGo(name).AddComponent<UILabel>();
            label.bitmapFont = font;
            label.fontSize = fontSize;
            label.transform.localPosition = pos;
            return label;
        }

        /// <summary>
        /// A soft-clipped panel of the given size, with a scroll view on the same object.
        /// </summary>
        public static UIPanel AddScrollView(this GameObject go, Vector2 size, int depth)
        {
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.depth = depth;
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            // The clip region is centred on the panel's origin and is size.x wide and size.y high.
            panel.baseClipRegion = new Vector4(0, 0, size.x, size.y);
            go.AddComponent<UIScrollView>();
            return panel;
        }

        /// <summary>
        /// A box collider the size of the object's widget, so that it receives presses and drags.
        /// </summary>
        public static T AddCollider<T>(this T c) where T : UnityEngine.Component
        {
            UIWidget widget = c.GetComponent<UIWidget>();
            BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
            // Without a widget the box keeps its default size; with one, its depth is zero and it
            // does not follow later changes to the widget's size.
            if (widget != null)
                box.size = new Vector3(widget.width, widget.height, 0);
            return c;
        }

        public static UI2DSprite AddClickTrigger(this UI2DSprite w, EventDelegate onClick = null)
        {
            // AddCollider returns the same sprite, so the trigger lands on the sprite's own
            // object; a null onClick leaves it with no click handler.
            UIEventTrigger trigger = w.AddCollider().gameObject.AddComponent<UIEventTrigger>();
            if (onClick != null)
                trigger.onClick.Add(onClick);
            return w;
        }

        public static UI2DSprite AddPressDragOutReleaseTrigger(this UI2DSprite w, EventDelegate onPress, EventDelegate onDragOut, EventDelegate onRelease)
        {
            UIEventTrigger trigger = w.AddCollider().gameObject.AddComponent<UIEventTrigger>();
            trigger.onPress.Add(onPress);
            trigger.onDragOut.Add(onDragOut);
            trigger.onRelease.Add(onRelease);
            return w;
        }
    }
}
