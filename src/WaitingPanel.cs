/*
 * Adds nothing to BasePanel, so it relies only on the inherited show and hide behaviour.
 */
using UnityEngine;
public class WaitingPanel : BasePanel
{

}
