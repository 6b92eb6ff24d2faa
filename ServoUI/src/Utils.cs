/*
 * Declares enums that name notifications, pages and system settings, a JOG settings struct and a
 * status callback delegate; each enum starts at 0 and counts up in declared order.
 */
namespace ServoUI
{
    public enum NotificationInfoType
    {
        TYPE_CONNECTION = 0,
        TYPE_ALARM,
        TYPE_LANGUAGE,
        TYPE_VERSION,
        TYPE_ENGINEERING,
        TYPE_RECONNECT,
        TYPE_NSC_MODE,
        TYPE_HSC_MODE,
        TYPE_MSC_MODE,
        TYPE_OSC_TEST_MODE,
        TYPE_FORCE_CLOSE,
        TYPE_DISPLAY_CHANGED,
        TYPE_PRODUCT_CHANGED,
        TYPE_HSC_MODE_ENABLED,
        /// <summary>
        /// NUM_OF_NOTIFICATION is 14, the count of the types before it; the four members after it,
        /// 15 to 18, are not counted.
        /// </summary>
        NUM_OF_NOTIFICATION,
        TYPE_JOG_MODE,
        TYPE_POSITION_MODE,
        TYPE_WAIT_IN_PROGRESS,
        TYPE_STOP_WAIT_IN_PROGRESS,
    }

    /// <summary>
    /// 메인쪽 상태 변경 이벤트
    /// </summary>
    public delegate void ChangeDisplayStatus(bool isCompleted);

    /// <summary>
    /// Groups one set of JOG values; IsSet tells whether the four numbers were filled in, and a
    /// default instance has IsSet false and all numbers 0.
    /// </summary>
    public struct JOGRelatedInfo
    {
        public bool IsSet;
        public int Speed;
        public int AccTime;
        public int DecTime;
        public int SCurve;
    }

    public enum PageType
    {
        /// <summary>
        /// NONE is 0, so a default PageType value means no page; WAITING ends the list at 19.
        /// </summary>
        NONE = 0,
        MAIN,
        SETUP,
        PARAMETER,
        PARAMETER_CATEGORY,
        MONITOR,
        ALARM,
        SCOPE,
        IO_MONITOR,
        IO,
        JOG,
        POSITION,
        FRA,
        IMPORT,
        AUTOTUNE,
        ECAM,
        MACHINE_ANALYSIS,
        MSC,
        REGENERATION,
        WAITING,
    }

    //Setting SystemSettingsType =====
    public enum SystemSettingsType
    {
        TYPE_ENGINEERING_MODE = 0,
        TYPE_PRODUCT_NAME,
        TYPE_PRODUCT_MODEL,
        TYPE_SAMPLING_FREQUENCY,
        TYPE_ENCODER_RESOLUTION,
        TYPE_MSC_SUPPORTED,
        TYPE_HSC_SUPPORTED,
        TYPE_SON_SUPPORTED,
        TYPE_MSIGNAL_SUPPORTED,
        TYPE_TIMEOUT_FLAG,
        TYPE_DISCONNECTED,
        TYPE_AUTO_TUNING_MODE,
        TYPE_LANGUAGE,
        /// <summary>
        /// Equals 13, the count of the settings from TYPE_ENGINEERING_MODE to TYPE_LANGUAGE; it is
        /// not itself a setting.
        /// </summary>
        NUM_SYSTEM_SETTINGS,
    };
    //Setting SystemSettingsType =====
}
