// Stand-in for the TextFx animated-text plug-in: a Text whose animation is not drawn.
namespace TextFx
{
    public class TextFxUGUI : UnityEngine.UI.Text
    {
        public readonly TextFxAnimationManager AnimationManager = new TextFxAnimationManager();

        public void SetText(string value)
        {
            text = value;
        }
    }

    public class TextFxAnimationManager
    {
        public void PlayAnimation(float delay, int index) { }
    }
}
