/*
 * Awake creates a fresh GCCInformation, overwrites its offers and configurations sections with the
 * JSON strings the remote config holds under those names, and then turns the three button-text
 * lists into dictionaries keyed by language. Every property reads through information, so none of
 * them can be used before Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offer and balance settings of the remote config: the GCCInformation defaults, overwritten by the
/// config's "offersSettings" and "configurationsSettings" sections; button texts keyed by language.
/// </summary>
public class GccParser : GenericSingletonClass<GccParser>
{
    #region Fields
    private GCCInformation information;
    #endregion
    #region Properties
    public AdsSettings AdsSettings { get { return information.offersSettings.adsSettings; } }
    public OfferSettings OfferSettings { get { return information.offersSettings.offerSettings; } }
    public WelcomeOfferSettings WelcomeOfferSettings { get { return information.offersSettings.welcomeOfferSettings; } }
    public InAppSettings InappSettings { get { return information.configurationsSettings.inAppSettings; } }
    public Dictionary<string, string> AdsButtonText { get; private set; }
    public Dictionary<string, string> OfferButtonText { get; private set; }
    public Dictionary<string, string> WelcomeButtonText { get; private set; }
    #endregion
    #region Methods
    public override void Awake()
    {
        base.Awake();
        information = ScriptableObject.CreateInstance<GCCInformation>();
        // FromJsonOverwrite replaces only the fields present in the JSON, so any setting the
        // config leaves out keeps its GCCInformation default.
        JsonUtility.FromJsonOverwrite(GCCconfigsHandler.GetParamConfigToString("offersSettings"), information.offersSettings);
        JsonUtility.FromJsonOverwrite(GCCconfigsHandler.GetParamConfigToString("configurationsSettings"), information.configurationsSettings);
        // These lines must come after the two overwrites, because the button-text lists come from
        // the settings just read.
        AdsButtonText = Texts(AdsSettings.buttonText);
        OfferButtonText = Texts(OfferSettings.buttonText);
        WelcomeButtonText = Texts(WelcomeOfferSettings.buttonText);
    }
    /// <summary>
    /// A language listed twice keeps its last value, and an empty list gives an empty dictionary.
    /// </summary>
    private static Dictionary<string, string> Texts(List<ButtonTextSettings> buttonText)
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();
        foreach (ButtonTextSettings text in buttonText)
        {
            texts[text.language] = text.value;
        }
        return texts;
    }
    #endregion
}
