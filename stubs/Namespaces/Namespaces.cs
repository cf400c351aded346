// Stand-in: empty declarations of namespaces that the game names only in `using` lines.
namespace DG.Tweening { }
namespace MEC { }
namespace Heyzap { }
namespace AppodealAds.Unity.Android { }
namespace EZCameraShake { }
namespace CodeStage.AntiCheat.ObscuredTypes { }
namespace UnityEngine.Rendering.PostProcessing { }
namespace UnityEngine.SocialPlatforms { }
namespace UnityEditor { }
namespace StupidTemplate.CatalystTween { }
namespace PELLATOR.CommonCache { }
namespace LoveJuice.Managers { }
namespace Homemade { }
namespace UI { }
namespace UI.Page { }
namespace UnityStandardAssets.Characters.ThirdPerson { }
namespace UnityStandardAssets.Utility { }
