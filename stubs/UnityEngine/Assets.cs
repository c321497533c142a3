// Stand-ins for Unity's asset types: text assets carry their file's text; sprites, textures, audio clips and fonts are blank placeholders named after their path.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal string textField = string.Empty;

        public string text
        {
            get { return textField; }
        }
    }

    public sealed class Sprite : Object
    {
        // A blank placeholder has no pixels; it reports a square of this many pixels so that widgets get a size.
        internal const int PlaceholderSize = 64;
    }

    public sealed class AudioClip : Object
    {
    }

    public class Font : Object
    {
    }
}

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Italic and BoldAndItalic.
    /// </summary>
    public enum FontStyle
    {
        Normal,
        Bold
    }
}
