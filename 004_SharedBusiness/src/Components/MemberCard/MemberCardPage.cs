/*
 * Looks up a member card by the serial the customer types and shows its owner, balance, points and
 * payment history. The page builds its views in code and binds them by property name to the view
 * model. The confirm button runs the lookup: it checks the network, then sends the trimmed serial
 * with the signed-in user's phone and password. On success it fills the labels and hands the
 * mapped history to the base list view model; a failed reply shows the server's message, or the
 * not-found text when there is none.
 */
using System.Linq;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Core.MVVM;
using Shared.Core.Utilities;
using Shared.Core.Widget;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Shared.Business.Components.MemberCard
{
    /// <summary>A member card of the customer by its serial (CustGetCardDetail): its owner, balance and points, and its payments newest first.</summary>
    public class MemberCardPage : LfContentPage
    {
        public MemberCardPage()
        {
            Title = Strings.MemberCardTitle;
            var viewModel = new MemberCardViewModel();
            BindingContext = viewModel;
            var serial = new Entry { Placeholder = Strings.MemberCardSerial };
            serial.SetBinding(Entry.TextProperty, nameof(MemberCardViewModel.Serial));
            var check = new Button { Text = Strings.BtnConfirm, Command = viewModel.CheckCommand };
            Label Text(string path)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            var rows = new StackLayout();
            // Each payment becomes a padded stack of five labels, bound to the row model's time,
            // status, amount, note and total.
            BindableLayout.SetItemTemplate(rows, new DataTemplate(() => new StackLayout
            {
                Padding = 8,
                Children = { Text(nameof(HistoryPaymentCardModel.PaymentTime)), Text(nameof(HistoryPaymentCardModel.StrStatus)), Text(nameof(HistoryPaymentCardModel.MoneyTransaction)), Text(nameof(HistoryPaymentCardModel.Note)), Text(nameof(HistoryPaymentCardModel.TotalMoney)) }
            }));
            // Takes the rows from the inherited DataSet property, by name.
            rows.SetBinding(BindableLayout.ItemsSourceProperty, nameof(MemberCardViewModel.DataSet));
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 10,
                    Children = { serial, check, Text(nameof(MemberCardViewModel.Message)), Text(nameof(MemberCardViewModel.CardName)), Text(nameof(MemberCardViewModel.Balance)), Text(nameof(MemberCardViewModel.Points)), rows }
                }
            };
        }
    }

    public class MemberCardViewModel : WaitListViewViewModel<HistoryPaymentCardModel>
    {
        private string _serial;
        private string _cardName;
        private string _balance;
        private string _points;

        public MemberCardViewModel()
        {
            CheckCommand = new DelegateCommand(Check, 500);
        }

        public DelegateCommand CheckCommand { get; }

        public string Serial
        {
            get => _serial;
            set => SetProperty(ref _serial, value);
        }

        public string CardName
        {
            get => _cardName;
            set => SetProperty(ref _cardName, value);
        }

        public string Balance
        {
            get => _balance;
            set => SetProperty(ref _balance, value);
        }

        public string Points
        {
            get => _points;
            set => SetProperty(ref _points, value);
        }

        private async void Check()
        {
            // With no network, no request is sent and the page shows the no-network state instead.
            if (!IsNetConnected())
            {
                SetNotNetwork();
                return;
            }

            // Asks only for page 1. A serial made only of spaces is sent as empty, and a null
            // serial is sent as null. Any reply status other than Success goes down the error
            // path, even though a reply arrived.
            await new GetCardDetailController()
                .OnSubscribe(new MemberCardRequest { Serial = Serial?.Trim(), Mobile = SessionStore.User.Phone, Password = SessionStore.User.Password, Page = 1 })
                .IsError(reply => reply.Status != CardPaymentStatus.Success)
                .OnError((code, reply) => SetError(reply?.Message ?? Strings.MemberCardNotFound))
                .OnFinish(RefreshComplete)
                .OnComplete(reply =>
                {
                    CardName = reply.CardDetail?.Name;
                    // A missing card detail counts as 0 money, which FormatVndMoney formats before
                    // it is placed into the balance text.
                    Balance = string.Format(Strings.MemberCardRemainMoney, (reply.CardDetail?.TotalMoney ?? 0).FormatVndMoney());
                    Points = string.Format(Strings.MemberCardPoints, reply.CardDetail?.Point ?? 0);
                    // A null history becomes an empty list, so a card with no payments still
                    // reaches SetSuccess, with an empty collection.
                    SetSuccess((reply.CardHistories ?? new System.Collections.Generic.List<HistoryPaymentCard>()).Select(h => new HistoryPaymentCardModel(h)).ToObservableCollection());
                });
        }
    }

    public partial class HistoryPaymentCardModel
    {
        public Color ColorStatus { get; set; }
    }
}
