using System;
using System.Globalization;
using Shared.Business.Storage;
using Shared.Business.Storage.Preference;
using Shared.Core.Dialog;

namespace Shared.Business.Languages
{
    /// <summary>The app's language: the one picked (kept between launches), else the session's default.</summary>
    public static class LanguageManager
    {
        public static event Action<Language> Changed;

        public static Language Active
        {
            get => SharedCache.Language ?? SessionStore.Current.Language;
            set
            {
                SharedCache.Language = value;
                Apply();
                Changed?.Invoke(value);
            }
        }

        /// <summary>The session's names and both Strings tables take the active language (at start and at each pick).</summary>
        public static void Apply()
        {
            var language = Active;
            SessionStore.Current.Language = language;
            Resources.Strings.Culture = Core.Resources.Strings.Culture = CultureInfo.GetCultureInfo(language == Language.Vi ? "vi" : "en");
        }

        public static string NameOf(Language language) => language == Language.Vi ? "Tiếng Việt" : "English";
    }

    /// <summary>The language picker: one button a language; a tap makes it the active one.</summary>
    public static class LanguageListPopup
    {
        public static async void Show()
        {
            var dialog = PairDialog.Get()
                .SetAcceptLabel(LanguageManager.NameOf(Language.Vi))
                .SetAcceptAction(popup => LanguageManager.Active = Language.Vi)
                .SetCancelLabel(LanguageManager.NameOf(Language.En))
                .SetCancelAction(popup => LanguageManager.Active = Language.En);
            await dialog.Show();
        }
    }
}
