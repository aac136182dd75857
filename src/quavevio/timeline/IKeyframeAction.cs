/*
 * Declares one parameterless action that a timeline keyframe can run.
 */
namespace quavevio.timeline
{
    public interface IKeyframeAction
    {
        void act();
    }
}
