// Stands in for the namespaces of plug-ins (DOTween, UnionAssets, Stan's Assets, Unity UI) that the game only names in a `using`.
// A namespace with no types is not visible from another assembly, so each one holds an internal marker class.
namespace DG.Tweening { internal static class Marker { } }
namespace UnionAssets.FLE { internal static class Marker { } }
namespace UnityEngine.UI { internal static class Marker { } }
namespace SA.Common.Models { internal static class Marker { } }
namespace SA.Android.GMS { internal static class Marker { } }
namespace SA.Android.GMS.Common { internal static class Marker { } }
namespace SA.Android.GMS.Games { internal static class Marker { } }
namespace SA.IOSNative.Core { internal static class Marker { } }
namespace SA.IOSNative.GameKit { internal static class Marker { } }
namespace SA.IOSNative.UserNotifications { internal static class Marker { } }
namespace SA.IOSNative.UserNotifications.Internal { internal static class Marker { } }
namespace SA.iOS.GameKit { internal static class Marker { } }
