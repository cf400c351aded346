/*
 * Shows a screen together with the SubPanel components beneath it, and hides them again. ShowPanel
 * activates the object, collects the sub panels, subscribes, then shows each one. ReviewPanel
 * passes a redraw down to them, and HidePanel undoes the steps with deactivation last. Subclasses
 * hook in through the empty virtual methods.
 */
using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// A screen opened by PanelManager: showing it activates its object and shows the sub panels
    /// under it; hiding does the reverse.
    /// </summary>
    public class Panel : MonoBehaviour, IPanel, IEscape
    {
        #region Fields
        /// <summary>
        /// Empty until the first ShowPanel, so ReviewPanel or HidePanel called before that reach no
        /// sub panel.
        /// </summary>
        private SubPanel[] subPanels = new SubPanel[0];
        #endregion
        #region Virtual
        public virtual void ShowPanel()
        {
            gameObject.SetActive(true);
            // Found again on every show; true also takes children whose own objects are inactive.
            subPanels = GetComponentsInChildren<SubPanel>(true);
            SubscribePanel();
            for (int i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].ShowPanel();
            }
        }
        public virtual void ReviewPanel()
        {
            for (int i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].ReviewPanel();
            }
        }
        public virtual void HidePanel()
        {
            UnsubscribePanel();
            for (int i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].HidePanel();
            }
            gameObject.SetActive(false);
        }
        public virtual void UpdatePanel()
        {
        }
        public virtual void EscapePanel()
        {
        }
        protected virtual void SubscribePanel()
        {
        }
        protected virtual void UnsubscribePanel()
        {
        }
        #endregion
    }
}
