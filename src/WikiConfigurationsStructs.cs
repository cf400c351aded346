/*
 * Serializable settings classes gathered under one ScriptableObject asset. One branch covers ads,
 * banners and offers; the other covers player economy: in-app pack amounts, per-object price lists
 * and per-mode respect lists. Each nested object and list is created by a field initializer, so a
 * new asset starts with non-null children and the defaults written here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both groups are created up front, so code can reach nested settings without first checking for
/// null.
/// </summary>
public class GCCInformation : ScriptableObject
{
    public OffersSettings offersSettings = new OffersSettings();
    public ConfigurationsSettings configurationsSettings = new ConfigurationsSettings();
}

[Serializable]
/// <summary>
/// offers
/// </summary>
public class OffersSettings
{
    public AdsSettings adsSettings = new AdsSettings();
    public SmallBannerSettings smallBannerSettings = new SmallBannerSettings();
    public WelcomeOfferSettings welcomeOfferSettings = new WelcomeOfferSettings();
    public OfferSettings offerSettings = new OfferSettings();
    public OfferMenuSettings offerMenuSettings = new OfferMenuSettings();
}

[Serializable]
/// <summary>
/// playerBalance and othe params
/// </summary>
public class ConfigurationsSettings
{
    public InAppSettings inAppSettings = new InAppSettings();
    /// <summary>
    /// Each entry pairs an object name with its own price list. The list starts empty, not null.
    /// </summary>
    public List<ObjectPriceSettings> missionsPriceSettings = new List<ObjectPriceSettings>();
    public List<ObjectPriceSettings> charactersPriceSettings = new List<ObjectPriceSettings>();
    /// <summary>
    /// One entry per game mode, each with its list of respect values.
    /// </summary>
    public List<ModeRespectSettings> respectsForGameSettings = new List<ModeRespectSettings>();
}

#region offers
[Serializable]
public class AdsSettings
{
    /// <summary>
    /// These defaults apply until the asset or loaded data sets other values.
    /// </summary>
    public bool activity = true;
    public float appearing = 0;
    public bool onlyCommercial = false;
    public float period = 45;
    public float commercialOnlyDisableTime = 90;
    /// <summary>
    /// Each button text entry pairs a language with its display string.
    /// </summary>
    public List<ButtonTextSettings> buttonText = new List<ButtonTextSettings>();
}

[Serializable]
public class SmallBannerSettings
{
    public bool activity = true;
    public float appearing = 180;
}

[Serializable]
public class WelcomeOfferSettings
{
    /// <summary>
    /// Reuses PersonalOfferSettings, so the welcome offer has the same activity flag and
    /// crossAppearing value as the other offers.
    /// </summary>
    public PersonalOfferSettings staticOfferSettings = new PersonalOfferSettings();
    public bool showPrice = true;
    public List<ButtonTextSettings> buttonText = new List<ButtonTextSettings>();
}

[Serializable]
public class PersonalOfferSettings
{
    public bool activity = true;
    public float crossAppearing = 0;
}

[Serializable]
public class OfferSettings
{
    public PersonalOfferSettings staticOfferSettings = new PersonalOfferSettings();
    /// <summary>
    /// Static and carousel offers each get their own separate activity and crossAppearing settings.
    /// </summary>
    public PersonalOfferSettings carouselOfferSettings = new PersonalOfferSettings();
    public bool showPrice = true;
    public bool initShopForShowOffer = true;
    public List<ButtonTextSettings> buttonText = new List<ButtonTextSettings>();
}

[Serializable]
public class OfferMenuSettings
{
    public bool showPrice = true;
    public List<ButtonTextSettings> buttonText = new List<ButtonTextSettings>();
}


#endregion


/// <summary>
/// Neither field has an initializer, so both stay null until set.
/// </summary>
[Serializable]
public class ButtonTextSettings
{
    public string language;
    public string value;
}

#region playerBalance

[Serializable]
public class InAppSettings
{
    /// <summary>
    /// Defaults are 25000, 10000 and 5000 for the three pack sizes.
    /// </summary>
    public int largePack = 25000;
    public int mediumPack = 10000;
    public int smallPack = 5000;
}

[Serializable]
public class ObjectPriceSettings
{
    public string objName;
    /// <summary>
    /// A list rather than a single int, so one object can carry several prices.
    /// </summary>
    public List<int> price = new List<int>();
}

[Serializable]
public class ModeRespectSettings
{
    /// <summary>
    /// Keyed by the GameMode enum rather than by a string name.
    /// </summary>
    public GameMode modeName;
    public List<int> respect = new List<int>();
}

#endregion
