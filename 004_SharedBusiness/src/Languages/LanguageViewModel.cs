/*
 * Holds a language for a page to bind to and follows LanguageManager: each change of the active
 * language sets Language, which also notifies Name, its display text.
 */
using System;
using System.Windows.Input;
using Shared.Core.MVVM;

namespace Shared.Business.Languages
{
    /// <summary>The language shown on a page (it follows LanguageManager) and what a tap on it does.</summary>
    public class LanguageViewModel : BindableBase
    {
        private Language _language;

        public LanguageViewModel(Language language, Action action = null)
        {
            _language = language;
            Command = new DelegateCommand(action);
            LanguageManager.Changed += value => Language = value;
        }

        public Language Language
        {
            get => _language;
            set
            {
                SetProperty(ref _language, value);
                // Name is derived from Language, so its binding needs a separate notice; it is
                // raised even when the value did not change.
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Name => LanguageManager.NameOf(Language);

        public ICommand Command { get; }
    }
}
