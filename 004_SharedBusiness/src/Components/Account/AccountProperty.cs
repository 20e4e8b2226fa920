/*
 * Holds the form state for an account sign-up or edit screen. Each field (phone, name, email,
 * address, date of birth, gender, name type, referral, terms) is a bindable sub view model whose
 * visibility and required flag come from an AccountConfig. A caller first runs OnSetupSignUp or
 * OnSetupEdit to create the field models. It may then fill them from a User with UpdateUserInfo
 * and attach a language picker with InitLanguage; each of these returns the same instance, so the
 * calls can be chained. Before submitting, IsValidateForm clears earlier errors, trims text and
 * checks fields in a fixed order.
 */
using System;
using Shared.Core.MVVM;
using System.Linq;
using Shared.Business.Storage.Constant;
using Xamarin.Forms;
using Shared.Business.Languages;
using Xamarin.Essentials;
using Shared.Core.Controls.Views;
using Shared.Core.Dialog;
using Shared.Core.Utilities;
using Shared.Core.Extender;
using Shared.Business.Storage.Bo;
using Shared.Business.Config;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Syncfusion.DataSource.Extensions;
using Shared.Core.Widget.datepicker;

namespace Shared.Business.Components.Account
{
    public class AccountProperty : BindableBase
    {
        /// <summary>
        /// Used both when loading a saved date and when a date is picked, always with the invariant
        /// culture, so 5 March 2001 is shown as "05/03/2001".
        /// </summary>
        public const string FormatDateOfBirth = "dd/MM/yyyy";

        EntryRequireViewModel _phone;
        public EntryRequireViewModel Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        EntryRequireViewModel<DateTime> _dateOfBirth;
        EntryRequireViewModel _email;
        EntryRequireViewModel _name;
        EntryRequireViewModel _address;
        EntryViewModel _presenterReference;
        EntryViewModel _presenterReferenceName;
        RadioButtonViewModel<int> _gender;
        ComboBoxViewModel<ComboBoxItemViewModel<NameType>> _nameTypeComboBox;
        CheckBoxViewModel _termsConditions;
        LanguageViewModel _language;
        private ImageSource _imageUrl;

        public EntryRequireViewModel PhoneNumber
        {
            get => _phone;
            set => SetProperty(ref _phone, value);
        }

        public ImageSource ImageUrl
        {
            get => _imageUrl;
            set => SetProperty(ref _imageUrl, value);
        }

        public EntryRequireViewModel Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public EntryRequireViewModel Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public EntryViewModel PresenterReference
        {
            get => _presenterReference;
            set => SetProperty(ref _presenterReference, value);
        }

        public EntryViewModel PresenterReferenceName
        {
            get => _presenterReferenceName;
            set => SetProperty(ref _presenterReferenceName, value);
        }

        public RadioButtonViewModel<int> Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public EntryRequireViewModel<DateTime> DateOfBirth
        {
            get => _dateOfBirth;
            set => SetProperty(ref _dateOfBirth, value);
        }

        public ComboBoxViewModel<ComboBoxItemViewModel<NameType>> NameTypeComboBox
        {
            get => _nameTypeComboBox;
            set => SetProperty(ref _nameTypeComboBox, value);
        }

        public CheckBoxViewModel TermsConditions
        {
            get => _termsConditions;
            set => SetProperty(ref _termsConditions, value);
        }

        /// <summary>
        /// Assigned only by OnSetupSignUp, so after OnSetupEdit alone it keeps whatever value it
        /// had before.
        /// </summary>
        public DelegateCommand PolicyCommand { get; set; }

        public LanguageViewModel Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }
        
        /// <summary>
        /// Replaces every field model with a new instance, which drops any text entered earlier. It
        /// must run before UpdateUserInfo, IsValidateForm, Trim or ShowDatePicker, because those
        /// dereference these models without null checks. PresenterReferenceName is left untouched
        /// here.
        /// </summary>
        public AccountProperty OnSetupSignUp(AccountConfig accountConfig)
        {
            PhoneNumber = new EntryRequireViewModel();
            
            // The required flag follows IsRequiredName alone, but IsValidateForm checks IsVisible
            // first, so a hidden name is never reported as empty.
            Name = new EntryRequireViewModel()
            {
                IsVisible = accountConfig.IsName,
                Placeholder = accountConfig.IsRequiredName ? Strings.UserNameDefaultRequired : Strings.UserNameDefault,
                IsRequiredInput = accountConfig.IsRequiredName,
            };
            
            // The placeholder follows IsRequiredEmail alone, while the required flag also needs
            // IsEmail.
            Email = new EntryRequireViewModel
            {
                Placeholder = accountConfig.IsRequiredEmail ? Strings.UserEmailDefaultRequired : Strings.UserEmailDefault,
                IsVisible = accountConfig.IsEmail,
                IsRequiredInput = accountConfig.IsEmail && accountConfig.IsRequiredEmail,
            };

            // All three flags must be true. For example, IsAddress true, IsRequiredAddress true
            // and IsSignup false gives an optional address with the default placeholder.
            var isAddressRequired = accountConfig.IsAddress && accountConfig.IsRequiredAddress && accountConfig.IsSignup;
            Address = new EntryRequireViewModel()
            {
                IsRequiredInput = isAddressRequired,
                Placeholder = isAddressRequired ? Strings.UserAddressDefaultRequired : Strings.UserAddressDefault,
                IsVisible = accountConfig.IsAddress
            };


            // Builds one item per NameType value, labelled by its description, and preselects the
            // first value in enumeration order.
            NameTypeComboBox = new ComboBoxViewModel<ComboBoxItemViewModel<NameType>>(EnumExtender
                    .ToList<NameType>()
                    .Select(type => new ComboBoxItemViewModel<NameType>(type, (e) => e.GetDescription())).ToObservableCollection())
            {
                IsVisible = accountConfig.IsMrs,
                SelectedIndex = 0
            };



            // Not checked by IsValidateForm, but Trim touches it unconditionally, so it must exist
            // before Trim runs.
            PresenterReference = new EntryViewModel {IsVisible = accountConfig.IsReference};

            Gender = new RadioButtonViewModel<int>
            {
                IsVisible = accountConfig.IsGender,
            };

            // The margin reads Gender, so Gender has to be assigned before this block. Moving it
            // after DateOfBirth would dereference a stale or null Gender. A visible gender row
            // pushes the date entry down by 15.
            DateOfBirth = new EntryRequireViewModel<DateTime>
            {
                IsVisible = accountConfig.IsDob,
                IsRequiredInput = accountConfig.IsDob && accountConfig.IsRequiredDob,
                Placeholder = accountConfig.IsRequiredDob ? Strings.UserDateOfBirthRequired : Strings.UserDateOfBirthDefault,
                Margin = Gender.IsVisible ? new Thickness(0, 15, 0, 0) : new Thickness() 
            };
            
            // The toggle reads the TermsConditions property when it is invoked, so it always flips
            // the model that is currently assigned. The box starts checked.
            TermsConditions = new CheckBoxViewModel(() => TermsConditions.IsChecked = !TermsConditions.IsChecked)
            {
                IsChecked = true
            };

            PolicyCommand = new DelegateCommand(ViewPolicy);
            
            return this;
        }
        
        /// <summary>
        /// Creates the same field models as sign-up, except that the date of birth gets no
        /// placeholder and neither TermsConditions nor PolicyCommand is created. Address is
        /// required here only if the config still reports IsSignup.
        /// </summary>
        public AccountProperty OnSetupEdit(AccountConfig accountConfig)
        {
            PhoneNumber = new EntryRequireViewModel();
            
            Name = new EntryRequireViewModel()
            {
                IsVisible = accountConfig.IsName,
                Placeholder = accountConfig.IsRequiredName ? Strings.UserNameDefaultRequired : Strings.UserNameDefault,
                IsRequiredInput = accountConfig.IsRequiredName,
            };

            Email = new EntryRequireViewModel
            {
                Placeholder = accountConfig.IsRequiredEmail ? Strings.UserEmailDefaultRequired : Strings.UserEmailDefault,
                IsVisible = accountConfig.IsEmail,
                IsRequiredInput = accountConfig.IsEmail && accountConfig.IsRequiredEmail,
            };

            var isAddressRequired = accountConfig.IsAddress && accountConfig.IsRequiredAddress && accountConfig.IsSignup;
            Address = new EntryRequireViewModel()
            {
                IsRequiredInput = isAddressRequired,
                Placeholder = isAddressRequired ? Strings.UserAddressDefaultRequired : Strings.UserAddressDefault,
                IsVisible = accountConfig.IsAddress
            };


            NameTypeComboBox = new ComboBoxViewModel<ComboBoxItemViewModel<NameType>>(EnumExtender
                    .ToList<NameType>()
                    .Select(type => new ComboBoxItemViewModel<NameType>(type, (e) => e.GetDescription())).ToObservableCollection())
            {
                IsVisible = accountConfig.IsMrs,
                SelectedIndex = 0
            };

            PresenterReference = new EntryViewModel {IsVisible = accountConfig.IsReference};

            Gender = new RadioButtonViewModel<int>
            {
                IsVisible = accountConfig.IsGender,
            };
            // No placeholder is set; UpdateUserInfo fills the text, or leaves it empty in gray.
            DateOfBirth = new EntryRequireViewModel<DateTime>
            {
                IsVisible = accountConfig.IsDob,
                IsRequiredInput = accountConfig.IsDob && accountConfig.IsRequiredDob,
                Margin = Gender.IsVisible ? new Thickness(0, 15, 0, 0) : new Thickness()

            };

            return this;
        }
        
        /// <summary>
        /// Copies stored user values into the existing field models, so one of the setup methods
        /// must have run first.
        /// </summary>
        public AccountProperty UpdateUserInfo(User user)
        {
            PhoneNumber.Text = user.Phone;
            Name.Text = user.Name;         
            Email.Text = user.Email;
            Address.Text = user.Address;
            // The stored date is in seconds, and only positive values are converted. For 0 the
            // Model keeps its previous value, which after a fresh setup is the default date, and
            // the else branch below then shows empty gray text.
            if (user.DateOfBirth > 0)
            {
                DateOfBirth.Model = user.DateOfBirth.Second2DateTime();               
            }
            // A non-default date is shown formatted in black. For example, seconds that convert to
            // 5 March 2001 display "05/03/2001".
            if (!DateOfBirth.Model.IsDefault())
            {
                DateOfBirth.Text = DateOfBirth.Model.ToString(FormatDateOfBirth, System.Globalization.CultureInfo.InvariantCulture);
                DateOfBirth.TextColor = Color.Black;
            }
            else
            {
                DateOfBirth.Text = string.Empty;
                DateOfBirth.TextColor = Colors.GalteTixColorGray;
            }
            
           
            // Neither setup method creates PresenterReferenceName, so it may still be null here.
            if (PresenterReferenceName != null)
            {
                PresenterReferenceName.Text = user.ReferUser;
            }

            if (PresenterReference != null)
            {
                PresenterReference.Text = user.ReferCode;
            }

            return this;
        }

        /// <summary>
        /// Declared async void so DelegateCommand can call it. The caller cannot await the browser
        /// launch or see its failures.
        /// </summary>
        async void ViewPolicy()
        {
            // The admin value is appended directly to the configured base, with no separator
            // added.
            var termUrl = $"{ConfigSystem.TermOfUserUrl}{SessionStore.Net.Admin}";
            var options = new BrowserLaunchOptions
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor = Core.Resources.Colors.Primary,
                PreferredControlColor = Color.White
            };
            await Browser.OpenAsync(termUrl, options);
        }

        /// <summary>
        /// Independent of the setup methods. The optional action is handed to LanguageViewModel
        /// unchanged.
        /// </summary>
        public AccountProperty InitLanguage(Languages.Language language, Action action = null)
        {
            Language = new LanguageViewModel(language, action);
            return this;
        }

        /// <summary>
        /// Checks phone, name, address and then email, and stops at the first failure. So at most
        /// one toast is shown and one field flagged per call. Date of birth, gender, name type and
        /// terms are not checked here.
        /// </summary>
        public virtual bool IsValidateForm()
        {
            // Clearing first stops flags from an earlier call lingering. Trimming first means
            // whitespace-only input counts as empty, and the validated text is what stays in the
            // fields.
            ResetError();
            Trim();
            // When visible, the phone is checked regardless of IsRequiredInput. It must be
            // non-blank and must also pass IsVnPhoneNumber.
            if (PhoneNumber.IsVisible)
            {
                if (string.IsNullOrWhiteSpace(PhoneNumber.Text))
                {
                    Toast.Show(Strings.UserRegisterPhoneEmpty, Core.Constant.ToastDuration.LONG);
                    
                    PhoneNumber.IsError = true;
                    return false;
                }

                if (!Utils.IsVnPhoneNumber(PhoneNumber.Text))
                {
                    Toast.Show(Strings.AccountsPatternPhone, Core.Constant.ToastDuration.LONG);
                    
                    PhoneNumber.IsError = true;
                    return false;
                }
            }
            

            // A name fails only when it is shown, required and blank.
            if (Name.IsVisible && Name.IsRequiredInput && string.IsNullOrWhiteSpace(Name.Text))
            {
                Toast.Show(Strings.UserRegisterNameEmpty, Core.Constant.ToastDuration.LONG);
                
                Name.IsError = true;
                return false;
            }

            // Address fails under the same three conditions as name.
            if (Address.IsVisible && Address.IsRequiredInput && string.IsNullOrWhiteSpace(Address.Text))
            {
                Toast.Show(Strings.UserRegisterAddressEmpty, Core.Constant.ToastDuration.LONG);
                
                Address.IsError = true;
                return false;
            }

            // A blank email passes when not required, but any non-blank email must pass IsEmail
            // even if the field is optional.
            if (Email.IsVisible)
            {
                if (Email.IsRequiredInput && string.IsNullOrWhiteSpace(Email.Text))
                {
                    Toast.Show(Strings.UserRegisterEmailEmpty, Core.Constant.ToastDuration.LONG);
                    
                    Email.IsError = true;
                    return false;
                }
                else if (!string.IsNullOrWhiteSpace(Email.Text) && !Utils.IsEmail(Email.Text))
                {
                    Toast.Show(Strings.AccountsPatternEmail, Core.Constant.ToastDuration.LONG);
                    
                    Email.IsError = true;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The null-conditional calls keep null text as null instead of throwing.
        /// PresenterReferenceName is not trimmed.
        /// </summary>
        public void Trim()
        {
            PhoneNumber.Text = PhoneNumber.Text?.Trim();
            Name.Text = Name.Text?.Trim();
            Email.Text = Email.Text?.Trim();
            Address.Text = Address.Text?.Trim();
            PresenterReference.Text = PresenterReference.Text?.Trim();
        }

        /// <summary>
        /// Only DateOfBirth is null-guarded; the other four models are assumed to exist.
        /// </summary>
        public void ResetError()
        {
            PhoneNumber.IsError = false;
            Name.IsError = false;
            Email.IsError = false;
            Address.IsError = false;
            if (DateOfBirth != null)
            {
                DateOfBirth.IsError = false;
            }
        }

        /// <summary>
        /// With a null picker nothing is shown, and the same instance is still returned.
        /// </summary>
        public AccountProperty ShowDatePicker(SfDatePicker datePicker)
        {
            // Opens at today's date when no date text is shown, otherwise at the stored Model.
            datePicker?.Show(string.IsNullOrWhiteSpace(DateOfBirth.Text) ? DateTime.Now : DateOfBirth.Model, (date) =>
            {
                // The picker's raw value is converted first, then stored both as Model and as
                // formatted text, so the two stay in step.
                var dateSelected = datePicker.GetDateTimeSelected(date);
                DateOfBirth.Model = dateSelected;
                DateOfBirth.Text = dateSelected.ToString(FormatDateOfBirth, System.Globalization.CultureInfo.InvariantCulture);
            });

            return this;
        }
    }
}
