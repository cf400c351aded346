/*
 * Declares the UI panel contracts, with IEscape for escape handling and IPanel for show, review,
 * hide and update, plus enums for panel position and screen orientation.
 */
namespace UIManager
{
    public interface IEscape
    {
        void EscapePanel();
    }

    public interface IPanel
    {
        void ShowPanel();
        void ReviewPanel();
        void HidePanel();
        void UpdatePanel();
    }
    
    
    public enum PanelPosition
    {
        First,
        Last,
        None
    }

    public enum ResolutionSettings
    {
        landscape,
        portret,
        custom
    }
}
