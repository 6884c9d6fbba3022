// Stand-in for the Sample Assets' CrossPlatformInputManager, which is not part of this project: it hands
// the axis on to the engine's Input.
namespace UnitySampleAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            return UnityEngine.Input.GetAxis(name);
        }
    }
}
