// Stand-in for Unity's UI (UnityEngine.UI): a Text and an Image keep what the screen shows.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1f;
    }
}
