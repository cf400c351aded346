/*
 * Keeps the registry of panels and the ordered list of open ones, whose last entry is the top.
 * OpenPanel hides and drops every open panel before showing one, and OpenCooperativePanel stacks
 * one on top. ClosePanel hides a panel, then calls OnReview on those left so they refresh. Escape
 * calls Back on the top panel, and FixedUpdate forwards to every open one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public static PanelManager instance;

    public List<BasePanel> panel = new List<BasePanel>();
    public List<BasePanel> currentPanel = new List<BasePanel>();

    public PanelID startPanelID = PanelID.MenuScreen;

    /// <summary>
    /// Other panels reach the manager through this field, so it is set only while the component is
    /// enabled.
    /// </summary>
    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    private void Start()
    {
        OpenPanel(startPanelID);
    }

    public void OpenCooperativePanel(PanelID panelID)
    {
        // Every registered panel with the id is appended; if it is already open it is appended
        // again, and the second loop shows each copy.
        for (int i = 0; i < panel.Count; i++)
        {
            if (panel[i].panelID == panelID)
            {
                currentPanel.Add(panel[i]);
            }
        }

        for (int i = 0; i < currentPanel.Count; i++)
        {
            if (currentPanel[i].panelID == panelID)
            {
                currentPanel[i].OnShow();
            }
        }
    }

    public void OpenPanel(PanelID panelID)
    {
        for (int i = 0; i < currentPanel.Count; i++)
        {
            currentPanel[i].OnHide();
        }
        currentPanel.Clear();

        OpenCooperativePanel(panelID);
    }

    public void ClosePanel(PanelID panelID)
    {
        for (int i = 0; i < currentPanel.Count; i++)
        {
            if (currentPanel[i].panelID == panelID)
            {
                currentPanel[i].OnHide();
                if (currentPanel.Contains(currentPanel[i]))
                {
                    currentPanel.Remove(currentPanel[i]);
                }
            }
        }

        for (int i = 0; i < currentPanel.Count; i++)
        {
            if (currentPanel[i].panelID != panelID)
            {
                currentPanel[i].OnReview();
            }
        }
    }

    /// <summary>
    /// Unlike ClosePanel, the remaining panels get no OnReview call.
    /// </summary>
    public void CloseLastPanel()
    {
        if (currentPanel.Count > 0)
        {
            currentPanel[currentPanel.Count - 1].OnHide();
            currentPanel.Remove(currentPanel[currentPanel.Count - 1]);
        }
    }

    private void Back()
    {
        if (currentPanel.Count > 0)
        {
            currentPanel[currentPanel.Count - 1].Back();
        }
    }

    private void Update()
    {
        // Unity also reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < currentPanel.Count; i++)
        {
            currentPanel[i].OnFixedUpdate();
        }
    }

    public bool containPanelID(PanelID panelID)
    {
        for (int i = 0; i < currentPanel.Count; i++)
        {
            if (currentPanel[i].panelID == panelID)
            {
                return true;
            }
        }

        return false;
    }
}
