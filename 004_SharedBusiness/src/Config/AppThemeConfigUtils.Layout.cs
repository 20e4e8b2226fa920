using Shared.Core.Binary;

namespace Shared.Business.Config
{
    /// <summary>
    /// Theme flags tested against the configured style value.
    /// </summary>
    public static partial class AppThemeConfigUtils
    {
        /// <summary>
        /// Captured when the class first loads and again at each ResetAppStyleConfig; other changes
        /// to ConfigParam are not seen.
        /// </summary>
        private static AppThemeConfig AppStyleConfig = ConfigParam.AppStyleConfig;

        /// <summary>
        /// The Is* flags test single bits, so several can be true at once.
        /// </summary>
        public static bool IsDashboard => BitUtils.IsEnable(ThemeConfig.Dashboard, (int) AppStyleConfig.Style);
        public static bool IsNewUi => BitUtils.IsEnable(ThemeConfig.NewUi, (int) AppStyleConfig.Style);
        public static bool IsOldUi => BitUtils.IsEnable(ThemeConfig.OldUi, (int) AppStyleConfig.Style);
        public static bool IsJalbeTorNewUi => BitUtils.IsEnable(ThemeConfig.JalbeTorNewUi, (int) AppStyleConfig.Style);
        public static bool IsJalbeTor => BitUtils.IsEnable(ThemeConfig.JalbeTor, (int) AppStyleConfig.Style);
        /// <summary>
        /// Exact equality, so it is false if any extra bit is set beyond this combination.
        /// </summary>
        public static bool IsDashboardAndOldUi => AppStyleConfig.Style == ThemeConfig.DashboardAndOldUi;
    }
}
