using Shared.Core.Binary;
using Shared.Core.Return;

namespace Shared.Business.Config
{
    /// <summary>
    /// Theme flags tested against the configured style value.
    /// </summary>
    public static class ThemeConfigUtils
    {
        /// <summary>
        /// Captured once when the class first loads; later changes to ConfigParam are not seen.
        /// </summary>
        private static readonly AppThemeConfig AppStyleConfig = ConfigParam.AppStyleConfig;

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
