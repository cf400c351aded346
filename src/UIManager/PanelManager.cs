using System;
using System.Collections.Generic;
using UnityEngine;

namespace UIManager
{
    /// <summary>
    /// Opens and closes the template's panels by type; the last open panel is on top and gets Escape.
    /// The game's BasePanel screens are handed on to the global PanelManager by their panelID.
    /// </summary>
    public class PanelManager : MonoBehaviour
    {
        #region Fields
        public static PanelManager Instance;

        public List<Panel> panels = new List<Panel>();
        private readonly List<Panel> openPanels = new List<Panel>();
        #endregion
        #region Unity
        private void OnEnable()
        {
            Instance = this;
        }
        private void OnDisable()
        {
            Instance = null;
        }
        private void Update()
        {
            if (openPanels.Count > 0 && Input.GetKeyDown(KeyCode.Escape))
            {
                openPanels[openPanels.Count - 1].EscapePanel();
            }
            for (int i = 0; i < openPanels.Count; i++)
            {
                openPanels[i].UpdatePanel();
            }
        }
        #endregion
        #region Public
        /// <summary>
        /// Hides every open panel before opening the new one.
        /// </summary>
        public void OpenPanel(Type type, PanelPosition position)
        {
            for (int i = 0; i < openPanels.Count; i++)
            {
                openPanels[i].HidePanel();
            }
            openPanels.Clear();
            if (IsScreen(type))
            {
                global::PanelManager.instance.OpenPanel(ScreenID(type));
                return;
            }
            OpenCooperativePanel(type, position);
        }
        /// <summary>
        /// Opens a panel over (Last) or under (First) the open ones without hiding them.
        /// </summary>
        public void OpenCooperativePanel(Type type, PanelPosition position)
        {
            if (IsScreen(type))
            {
                global::PanelManager.instance.OpenCooperativePanel(ScreenID(type));
                return;
            }
            Panel panel = panels.Find(p => p.GetType() == type);
            if (position == PanelPosition.First)
            {
                openPanels.Insert(0, panel);
                panel.transform.SetAsFirstSibling();
            }
            else
            {
                openPanels.Add(panel);
                if (position == PanelPosition.Last)
                {
                    panel.transform.SetAsLastSibling();
                }
            }
            panel.ShowPanel();
        }
        /// <summary>
        /// The panels left open are reviewed, since the one on top may have changed.
        /// </summary>
        public void ClosePanel(Type type)
        {
            if (IsScreen(type))
            {
                global::PanelManager.instance.ClosePanel(ScreenID(type));
                return;
            }
            for (int i = openPanels.Count - 1; i >= 0; i--)
            {
                if (openPanels[i].GetType() == type)
                {
                    openPanels[i].HidePanel();
                    openPanels.RemoveAt(i);
                }
            }
            for (int i = 0; i < openPanels.Count; i++)
            {
                openPanels[i].ReviewPanel();
            }
        }
        /// <summary>
        /// True when the panel on top is one of the given types.
        /// </summary>
        public bool IsLastPanels(TypeReferences.ClassTypeReference[] types)
        {
            if (openPanels.Count == 0)
            {
                return false;
            }
            Type last = openPanels[openPanels.Count - 1].GetType();
            return Array.Exists(types, t => t.Type == last);
        }
        #endregion
        #region Private
        private static bool IsScreen(Type type)
        {
            return typeof(BasePanel).IsAssignableFrom(type);
        }
        private static PanelID ScreenID(Type type)
        {
            return global::PanelManager.instance.panel.Find(p => p.GetType() == type).panelID;
        }
        #endregion
    }
}
