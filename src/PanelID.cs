/// <summary>
/// Identifies each screen that PanelManager opens and closes.
/// </summary>
public enum PanelID
{
    /// <summary>
    /// Members take the values 0 to 25 in declaration order, so inserting or reordering one shifts
    /// the number of every screen after it.
    /// </summary>
    LoadingScreen,
    MenuScreen,
    StageScreen,
    CharacterScreen,
    CustomizeScreen,
    ShopScreen,
    SettingsScreen,
    GameScreen,
    PauseScreen,
    ResultScreen,
    AddTimeScreen,
    NextRoundScreen,
    TryCharacterScreen,
    RouletteScreen,
    CrossScreen,
    ExitScreen,
    NoInternetScreen,
    WaitingScreen,
    PurchaseSuccessScreen,
    BeggarScreen,
    OldBeggarScreen,
    BigPackMoneyScreen,
    StartOfferScreen,
    StartOfferBlackFriday,
    OfferBlackFriday,
    XmasOfferScreen
}
