namespace DalteLio
{
    /// <summary>
    /// The main window's ids of the display modes and flicker levels.
    /// </summary>
    public static class cupola360_ControlCore
    {
        /// <summary>
        /// The ids the display-mode buttons set, in button order.
        /// </summary>
        public enum DisplayMode
        {
            ITEM_COMPOSE = 0,
            ITEM_FOCUS_MANUAL,
            ITEM_BODY_FIT,
            ITEM_AUDIO_FIT,
            ITEM_GRID,
            ITEM_PIP,
            ITEM_SPEAKTOR,
            ITEM_TOPDOWN,
            ITEM_360,
            ITEM_MULTIPIP
        }

        /// <summary>
        /// 0 auto, 1 50 Hz and 2 60 Hz, as the flicker buttons set them. FLICKER_AUTO_DISABLE is
        /// the auto level when the config disables auto flicker, and no flicker button matches it.
        /// </summary>
        public enum FlickerLevel
        {
            FLICKER_AUTO = 0,
            FLICKER_50HZ,
            FLICKER_60HZ,
            FLICKER_AUTO_DISABLE
        }
    }
}
