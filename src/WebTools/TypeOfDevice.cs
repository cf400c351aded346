/*
 * Lists device platforms; notInited is set to -1, so unknown takes 0 and iOS takes 1.
 */
namespace WebTools
{
	public enum TypeOfDevice { notInited = -1,unknown,
		iOS, mac, googlePlay, amazon, windowsPhone, windowsDesktop,
	}
}
