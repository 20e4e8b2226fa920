/*
 * Drives an address search box by sending typed text through OnTextChange, which resets everything
 * when the text is blank and does nothing further until the trimmed text reaches the provider's
 * minimum length. After that it serves results from a per-text cache or asks the provider chosen
 * in the constructor. Results replace DataSet, show the list and are reported through
 * AutoCompleteParam.OnTextChangeFinished, whose flag is true only after the clear button emptied
 * the box. The clear button's visibility also marks whether the box holds text, so a response that
 * arrives after clearing is dropped. Speech input starts from the microphone icon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.Business.Components.Search.ValneFen;
using Shared.Business.Components.Search.ValneFenV2;
using Shared.Business.Components.Search.Google;
using Shared.Business.Components.Search.VietMap;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Core.Extender;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Xamarin.Forms;

namespace Shared.Business.Components.Search
{
    public class AutoCompleteViewModel : ListViewViewModel<BaAddress>
    {
        public ICommand TextChangeCommand { get; set; }

        public ViewViewModel DeleteAddressViewModel { get; set; }

        public IconTextViewModel SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public bool VisibilitySearchIcon
        {
            get => _visibilitySearchIcon;
            set => SetProperty(ref _visibilitySearchIcon, value);
        }

        public SpeechToTextProcess SpeechToTextProcess { get; }
        public LabelViewModel MicrophoneIcon { get; }

        public bool VisibilityListView
        {
            get => _visibilityListView;
            set => SetProperty(ref _visibilityListView, value);
        }

        public IAutoComplete ApiProcess { get; }
        private AutoSearchType AutoSearchType => AutoCompleteParam.AutoSearchType;
        public SearchAddressPageParams Param { get; set; }
        public AutoCompleteParam AutoCompleteParam { get; set; }

        /// <summary>
        /// Keyed by trimmed query text and emptied whenever the box goes blank or is cleared, so
        /// entries live only for one typing session.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<BaAddress>> _addressCaches;
        private IconTextViewModel _searchText;
        private bool _visibilitySearchIcon;
        private bool _visibilityListView;

        public AutoCompleteViewModel(AutoCompleteParam param)
        {
            _visibilitySearchIcon = true;
            AutoCompleteParam = param;
            // Takes the configured type only when the caller left it null; this must run before
            // the provider choice below, which reads it through the AutoSearchType property.
            AutoCompleteParam.AutoSearchType ??= ConfigParam.GetAutoSearchType();
            _addressCaches = new Dictionary<string, ObservableCollection<BaAddress>>();
            TextChangeCommand = new Command<string>(OnTextChange);
            DeleteAddressViewModel = new ViewViewModel(OnDeleteSearchAddress, 500)
            {
                IsVisible = false
            };
            SearchText = new IconTextViewModel(null)
            {
                BorderColor = Color.Transparent,
                TinColor = Colors.Primary,
            };
            SpeechToTextProcess = new SpeechToTextProcess(this);
            MicrophoneIcon = new LabelViewModel(null, 500)
            {
                Command = new DelegateCommand(() =>
                {
                    // Disabling the icon before starting stops a second tap from starting speech
                    // again while it stays disabled.
                    MicrophoneIcon.IsEnable = false;
                    SpeechToTextProcess.StartSpeechToText();
                }, 500)
            };

            // Any state other than GoogleMaps, VietMap or ValneFenV2 falls back to
            // ValneFenAutoCompleteImpl.
            if (AutoSearchType.State == SearchAutoCompleteType.GoogleMaps)
            {
                ApiProcess = new GoogleAutoCompleteImpl();
            }
            else if (AutoSearchType.State == SearchAutoCompleteType.VietMap)
            {
                ApiProcess = new VietMapAutoCompleteImpl();
            }
            else if (AutoSearchType.State == SearchAutoCompleteType.ValneFenV2)
            {
                ApiProcess = new ValneFenV2AutoCompleteImpl();
            }
            else
            {
                ApiProcess = new ValneFenAutoCompleteImpl();
            }
        }

        public void OnTextChange(string text)
        {
            // Blank or whitespace-only text hides the clear button, drops cache and list, restores
            // the search icon, hides the list and reports (null, false).
            if (string.IsNullOrWhiteSpace(text))
            {
                DeleteAddressViewModel.IsVisible = false;
                _addressCaches?.Clear();
                DataSet?.Clear();
                VisibilitySearchIcon = true;
                VisibilityListView = false;
                AutoCompleteParam.OnTextChangeFinished?.Invoke(null, false);
                return;
            }

            // Trimming makes "  Hanoi " and "Hanoi" share one cache key and keeps spaces out of
            // the length check.
            text = text.Trim();
            VisibilitySearchIcon = false;
            DeleteAddressViewModel.IsVisible = true;

            // Short text shows the clear button but leaves the previous list untouched; for
            // example, with a minimum of 3, "ab" returns here and keeps the old results.
            if (text.Length < ApiProcess.GetRequestMinLength())
            {
                return;
            }

            // A cache hit is shown at once and sends no request.
            if (_addressCaches.TryGetValue(text, out var findAddress))
            {
                SetSuccess(findAddress);
                return;
            }

            SearchAddress(text);
        }

        private void OnDeleteSearchAddress()
        {
            _addressCaches?.Clear();
            DataSet?.Clear();
            SearchText.Text = string.Empty;
            // The true flag lets the caller tell a clear-button reset from the blank-text reset in
            // OnTextChange, which passes false.
            AutoCompleteParam.OnTextChangeFinished?.Invoke(null, true);
        }

        /// <summary>
        /// async void: responses are applied in the order they arrive, so a slower request for
        /// older text can replace newer results; one arriving after the box was emptied is dropped.
        /// Failures are only logged and leave the current list unchanged.
        /// </summary>
        private async void SearchAddress(string text)
        {
            try
            {
                var resultPlaceAutoComplete = await ApiProcess.GetPlaceAutocomplete(text, AutoSearchType, Param);

                // A null result is neither cached nor shown, nor one that comes after the box was
                // emptied (its clear button hidden).
                if (resultPlaceAutoComplete is not null && DeleteAddressViewModel.IsVisible)
                {
                    // The entry is stored under the text that was requested, which may differ from
                    // what the box holds by now.
                    _addressCaches.Put(text, resultPlaceAutoComplete);
                    SetSuccess(resultPlaceAutoComplete);
                }
            }
            catch (Exception e)
            {
                Logger.Debug("BACHK_SearchAddress_Error: ", e);
            }
        }

        /// <summary>
        /// Used for both fresh and cached results: it replaces the list, makes it visible and
        /// reports (addresses, false).
        /// </summary>
        private void SetSuccess(ObservableCollection<BaAddress> addresses)
        {
            DataSet = addresses;
            VisibilityListView = true;
            AutoCompleteParam.OnTextChangeFinished?.Invoke(addresses, false);
        }
    }

    /// <summary>
    /// Carries the caller's result callback and the provider type; a null type is filled from
    /// ConfigParam when the view model is built.
    /// </summary>
    public class AutoCompleteParam
    {
        public Action<ObservableCollection<BaAddress>, bool> OnTextChangeFinished { get; set; }
        public AutoSearchType AutoSearchType { get; set; }
    }
}
