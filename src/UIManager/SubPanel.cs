using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// A part of a Panel, shown and hidden with it; it redraws on ReviewPanel.
    /// </summary>
    public class SubPanel : MonoBehaviour
    {
        #region Virtual
        public virtual void ShowPanel()
        {
            SubscribePanel();
            ReviewPanel();
        }
        public virtual void ReviewPanel()
        {
        }
        public virtual void HidePanel()
        {
            UnsubscribePanel();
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
