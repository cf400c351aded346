// Stand-in: declarations of namespaces that the game names only in `using` lines (a namespace
// reaches the game only when it holds a type, so each holds an empty internal one).
namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace MEC { internal static class NamespaceMarker { } }
namespace Heyzap { internal static class NamespaceMarker { } }
namespace AppodealAds.Unity.Android { internal static class NamespaceMarker { } }
namespace EZCameraShake { internal static class NamespaceMarker { } }
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceMarker { } }
namespace UnityEngine.Rendering.PostProcessing { internal static class NamespaceMarker { } }
namespace UnityEngine.SocialPlatforms { internal static class NamespaceMarker { } }
namespace UnityEditor { internal static class NamespaceMarker { } }
namespace StupidTemplate.CatalystTween { internal static class NamespaceMarker { } }
namespace PELLATOR.CommonCache { internal static class NamespaceMarker { } }
namespace LoveJuice.Managers { internal static class NamespaceMarker { } }
namespace Homemade { internal static class NamespaceMarker { } }
namespace UI { internal static class NamespaceMarker { } }
namespace UI.Page { internal static class NamespaceMarker { } }
namespace UnityStandardAssets.Characters.ThirdPerson { internal static class NamespaceMarker { } }
namespace UnityStandardAssets.Utility { internal static class NamespaceMarker { } }
