/*
 * Turns one payment-card history record into display strings for a list row. The remaining balance
 * and the amount are formatted as VND money, and the time is rendered twice: as a day-and-hour
 * text and as a day-only text. Driver, plate, note and status are copied across. A failed status
 * gets the Second color and one icon glyph, and every other status gets Primary and the other
 * glyph.
 */
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Utilities;
using Shared.Connect.Http;
using Shared.Core.Dependency;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Xamarin.Forms;
using Colors = Shared.Core.Resources.Colors;
using Strings = Shared.Business.Resources.Strings;

namespace Shared.Business.Components.MemberCard
{
    public partial class HistoryPaymentCardModel
    {
        public HistoryPaymentCardModel(HistoryPaymentCard model)
        {
            this.TotalMoney = string.Format(Strings.MemberCardRemainMoney, model.TotalMoney.FormatVndMoney()); 
            this.MoneyTransaction = model.Money.FormatVndMoney();
            this.PaymentTime = model.Time.ConvertLongToDayHour();
            // Day-only text, so every record of the same day gets the same value.
            this.PaymentTimeGroup = model.Time.ConvertLongToDay();
            this.Note = model.Note;
            this.DriverName = model.DriverName;
            this.VehiclePlate = model.VehiclePlate;
            this.Status = model.Status;
            this.StrStatus = this.Status.GetDescription();
            this.ColorStatus = model.Status == CardStatus.Fail ? Colors.Second : Colors.Primary;
            this.IconStatus = model.Status == CardStatus.Fail ? "\xf056" : "\xf055";
        }
        
        public string DriverName { get; set; }
        public string VehiclePlate { get; set; }
        public string TotalMoney { get; set; }
        public string MoneyTransaction { get; set; }
        public string PaymentTime { get; set; }
        public string PaymentTimeGroup { get; set; }
        public string Note { get; set; }
        public CardStatus Status { get; set; }
        public string StrStatus { get; set; }
        public string IconStatus { get; set; }
    }
}
