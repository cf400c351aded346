/*
 * An empty BarPool subclass, so all of its behaviour is inherited.
 */
using UnityEngine;

public class MiniMapPool : BarPool
{

}
