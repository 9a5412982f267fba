// Stands in for the immediate-mode GUI: each GUI call made during OnGUI is recorded for the
// host (EngineHost.GuiDrawn), and GUI.Button answers true when the host's pending tap falls
// inside its rect (the tap is then used up).
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) => Runtime.guiDrawn.Add("Label " + position + " " + text);

        public static bool Button(Rect position, string text) => Press("Button " + position + " " + text, position);


        public static void DrawTexture(Rect position, Texture image) => Runtime.guiDrawn.Add("Texture " + position + " " + image?.name);

        static bool Press(string record, Rect position)
        {
            Runtime.guiDrawn.Add(record);
            if (Runtime.tap is Vector2 tap && position.Contains(tap))
            {
                Runtime.tap = null;
                return true;
            }
            return false;
        }
    }
}
