/*
 * Pairs an animation name with a frame label. Both are mutable strings, and the label stays empty
 * when the single-argument constructor is used.
 */
namespace XnaAnimationCreator
{
    public class AnimationsNameAndFrame
    {
        private string m_AnimationName = "";
        public string AnimationName { get { return m_AnimationName; } set { m_AnimationName = value; } }

        private string m_FrameLabel = "";
        public string FrameLabel { get { return m_FrameLabel; } set { m_FrameLabel = value; } }

        public AnimationsNameAndFrame(string animationName)
        {
            m_AnimationName = animationName;
        }

        public AnimationsNameAndFrame(string animationName, string frameLabel)
        {
            m_AnimationName = animationName;
            m_FrameLabel = frameLabel;
        }

    }
}
