namespace AssemblyCSharp
{
    /// <summary>
    /// The screens GameNavigation moves between. MAINMENU is the zero value, so the single next
    /// state of NONE, new GAME_STATE[1], is the main menu.
    /// </summary>
    public enum GAME_STATE
    {
        MAINMENU,
        NONE,
        COINSHOP,
        CREDITS,
        OPTIONS,
        LEVEL_SELECTOR,
        INGAME,
        INGAME_TUTORIAL,
        PAUSE,
        RACE_FINISH,
        RACE_FINISH_OFFERGUY,
        RACE_FINISH_COINSHOP
    }

    /// <summary>
    /// TOP_BACK is the third-person camera (CarSmoothFollow), LEFT the side camera (CameraAttacher).
    /// </summary>
    public enum CAMERA_MODE
    {
        TOP_BACK,
        LEFT
    }

    /// <summary>
    /// Indexes LevelData.LevelTime and LevelTimeCoins.
    /// </summary>
    public enum LEVEL_STARS
    {
        ONE,
        TWO,
        THREE
    }

    /// <summary>
    /// Analytics event names; each is logged by its name.
    /// </summary>
    public enum FLURRY_EVENTS
    {
        APPLICATION_START,
        APPLICATION_PAUSE,
        APPLICATION_RESUME,
        BackToMainMenu,
        BackToTrackClickPAY,
        COIN_SHOP_OPEN,
        CoinShopEntryBack,
        EarnCoinsClick,
        FLURRY_FIRSTCHECKPOINT_LEVEL_1,
        FLURRY_FIRSTCHECKPOINT_LEVEL_2,
        FLURRY_FIRSTCHECKPOINT_LEVEL_3,
        FLURRY_FIRSTCHECKPOINT_LEVEL_4,
        FLURRY_FIRSTCHECKPOINT_LEVEL_5,
        FLURRY_FIRSTCHECKPOINT_LEVEL_6,
        FLURRY_FIRSTCHECKPOINT_LEVEL_7,
        FLURRY_FIRSTCHECKPOINT_LEVEL_8,
        FLURRY_LAP_COMPLETED_LEVEL_1,
        FLURRY_LAP_COMPLETED_LEVEL_2,
        FLURRY_LAP_COMPLETED_LEVEL_3,
        FLURRY_LAP_COMPLETED_LEVEL_4,
        FLURRY_LAP_COMPLETED_LEVEL_5,
        FLURRY_LAP_COMPLETED_LEVEL_6,
        FLURRY_LAP_COMPLETED_LEVEL_7,
        FLURRY_LAP_COMPLETED_LEVEL_8,
        FacebookFans,
        FreeCoins,
        LevelAbondoned,
        LevelFinished,
        MoreGames,
        NextLevelClickPAY,
        PAYING_FOR_COINS,
        PAYING_FOR_COINS_REFUNDED,
        PAYING_FOR_COINS_SUCCEEDED,
        PAYING_FOR_UNLIMITED_FUEL,
        PauseGame,
        PlayButton,
        RestartLevel,
        SelectTrackClick,
        TractorDealerOffer
    }

    /// <summary>
    /// The command numbers GlobalMain.HandleCommand takes.
    /// </summary>
    public enum InAppCommand
    {
        BuyCoins1 = 0,
        BuyCoins2 = 1,
        BuyCoins3 = 2,
        BuyCoins4 = 3,
        BuyCoins5 = 4,
        BuyCoins6 = 5,
        CallTopDrivers = 6,
        CallTapJoyOffers = 7,
        UnlimitedFuel = 8
    }

    /// <summary>
    /// LevelGui's names for the same command numbers: the six coin packs in screen order, and the
    /// free-coins button.
    /// </summary>
    public enum ExecuteCommandCode
    {
        IAP_OKEY_CHERRY = 0,
        IAP_OKEY_MOUNTAIN = 1,
        IAP_OKEY_CRYSTAL = 2,
        IAP_OKEY_TRADEGOLD = 3,
        IAP_OKEY_TREASURE = 4,
        IAP_OKEY_IL_DORADO = 5,
        GameCenter = 7
    }

    /// <summary>
    /// One sprite's place on its 1024x1024 sheet.
    /// </summary>
    public struct GUIBounds
    {
        public int Left;
        public int Top;
        public int Width;
        public int Height;
    }

    /// <summary>
    /// The billing results GlobalMain takes; InAppBillingListener hands them on.
    /// </summary>
    public interface IABListenerInterface
    {
        void InAppBillingSupportEent(bool isSupported);
        void InAppQueryInventoryFailedEvent();
        void InAppPurchaseFailedEvent();
        void InAppProductCancelled();
        bool InAppProductPurchase(string productId, string recipe);
        bool InAppProductRefund(string productId, string recipe);
        bool InInitAppProductPurchase(string id, string recipe);
        bool InInitAppProductRefund(string id, string recipe);
    }
}
