// Stand-in for the Unity engine: the hooks by which the parts of the engine stand-in join its player loop.
// Unity has nothing like this file; see Host.cs for the host's surface.

namespace UnityEngine
{
    /// <summary>A component that the player loop advances once a frame, after LateUpdate
    /// (Animator, Animation, AudioSource and the like). Only active and enabled ones are called.</summary>
    internal interface IEngineUpdate
    {
        void EngineUpdate();
    }

    public static partial class Host
    {
        // Called by Host.Reset(), each implemented by the part of the stand-in that owns the state.
        static partial void ResetPhysics();
        static partial void ResetInput();
        static partial void ResetData();

        // Called once per fixed step, after FixedUpdate, with Time.fixedDeltaTime.
        static partial void StepPhysics(float deltaTime);

        // Called at the very end of each frame: input that was "down" or "up" this frame stops being so.
        static partial void EndInputFrame();
    }
}
