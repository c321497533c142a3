// Stand-in for Unity UI (UnityEngine.UI): Button with its onClick event, Image and Text keep their properties.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
            set { _onClick = value; }
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; }
        public int fillOrigin { get; set; }

        public void SetNativeSize()
        {
        }
    }

    public class Text : MonoBehaviour
    {
        public virtual string text { get; set; }
    }
}
