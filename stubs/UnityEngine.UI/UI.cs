// Stand-in for Unity's UI components (UnityEngine.UI): what a text or image shows, nothing drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
