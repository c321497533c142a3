// Stand-in for the Spine runtime's AnimationState (namespace Spine): it keeps the current animation's name, loop flag and time.
namespace Spine
{
    public class AnimationState
    {
        public string AnimationName { get; private set; }

        public bool Loop { get; private set; }

        public float Time { get; private set; }

        public void SetAnimation(string animationName, bool loop)
        {
            AnimationName = animationName;
            Loop = loop;
            Time = 0;
        }

        public void Update(float delta)
        {
            Time += delta;
        }
    }
}
