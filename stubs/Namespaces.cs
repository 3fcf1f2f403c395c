// Stand-in for the outside packages the scripts only import: PlayMaker, MarchingBytes, Standard Assets.
// (A namespace exists for `using` only when it holds a type, so each gets one empty placeholder.)
namespace HutongGames.PlayMaker { internal static class Placeholder { } }
namespace MarchingBytes { internal static class Placeholder { } }
namespace UnityStandardAssets.CrossPlatformInput { internal static class Placeholder { } }
namespace UnityStandardAssets.Vehicles.Car { internal static class Placeholder { } }
