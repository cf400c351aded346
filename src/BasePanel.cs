/*
 * Base behaviour for the UI panels: showing sets the animator bool named by animatorKey to true
 * and makes the CanvasGroup opaque, raycast-blocking and interactable, and hiding reverses both,
 * each part skipped when its reference is unassigned. OnShow also sets the active flag, while
 * OnReview re-applies the visible state without touching it. Subclasses override the virtual
 * hooks.
 */
using UnityEngine;

[System.Serializable]
public class BasePanel : MonoBehaviour, IPanel
{
    public PanelID panelID;

    public Animator animPanel;
    public CanvasGroup canvasGroup;

    public string animatorKey = "Showing";

    protected bool active;

    public virtual void OnShow()
    {
        OmCommonShow();
        active = true;
    }

    public virtual void OnReview()
    {
        OmCommonShow();
    }

    protected void OmCommonShow()
    {
        if (animPanel != null)
        {
            animPanel.SetBool(animatorKey, true);
        }

        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
            canvasGroup.interactable = true;
        }
    }

    public virtual void OnHide()
    {
        if (animPanel != null)
        {
            animPanel.SetBool(animatorKey, false);
        }

        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
        }
        active = false;
    }

    public virtual void OnFixedUpdate()
    {

    }

    public virtual void PlayTap()
    {
    }

    public virtual void Back()
    {
        Debug.Log("Back");
    }
}
