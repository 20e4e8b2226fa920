/*
 * Turns a promotion code from the server into a list item with display text and a tap command. The
 * constructor copies the raw fields and takes the code, type and banner from the promotion's JSON
 * code. It then derives the money, cap, remaining-uses and expiry strings. It compares the code
 * with the active booking's promotion store to choose the label and its color. A tap passes the
 * code to the caller's action.
 */
using System;
using System.Drawing;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Utilities;
using Shared.Connect;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Model;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Colors = Shared.Core.Resources.Colors;
using Strings = Shared.Business.Resources.Strings;

namespace Shared.Business.Components.Promotion
{
    public class PromotionModel
    {
        private Action<string> TapPromotionAction;
        public DelegateCommand TapPromotionCommand { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Banner { get; set; }
        public string MoneyStr { get; set; }
        public string RemainUser { get; set; }
        public string MaxMoneyStr { get; set; }
        public bool HasMaxMoney { get; set; }
        public string ExpDate { get; set; }
        public bool HaveExpireDate { get; set; }
        public string StrPromotion { get; set; }
        public Color TextColorPromotion { get; set; }
        public PromoteType PromoteType { get; set; }
        public int Money { get; set; }
        public long TimeEnd { get; set; }
        public bool IsUsed { get; set; }
        public int TimeLimited { get; set; }
        public string PromoteForCompanyIds { get; set; }
        public int TimeUsed { get; set; }
        public string Image { get; set; }
        public bool Highlight { get; set; }
        public string LinkWebView { get; set; }
        public bool IsDisplay { get; set; }
        public int MaxMoney { get; set; }
        public PromotionModel() { }
        public PromotionModel(PromotionCodeV4 promotion, Action<string> selectPromotion = null)
        {
            Name = promotion.Name;
            var code = promotion.ConvertJsonCode();
            Code = code.Code;
            PromoteType = code.PromoteType;
            Banner = code.Banner;
            Money = promotion.Money;
            TimeEnd = promotion.TimeEnd;
            IsUsed = promotion.IsUsed;
            TimeLimited = promotion.TimeLimited;
            PromoteForCompanyIds = promotion.PromoteForCompanyIds;
            TimeUsed = promotion.TimeUsed;
            Image = Utils.GetImageValid(promotion.Image, "");
            Highlight = promotion.Highlight;
            LinkWebView = promotion.LinkWebView;
            IsDisplay = promotion.IsDisplay;
            MaxMoney = promotion.MaxMoney;
            TapPromotionAction = selectPromotion;
            MoneyStr = UiUtils.FormatMoneyByType(Money, PromoteType);
            MaxMoneyStr = string.Format(Strings.MaxMoneyStr, MaxMoney);
            // MaxMoneyStr is always built, but only a cap above zero sets HasMaxMoney.
            HasMaxMoney = MaxMoney > 0;
            // Remaining uses as text, e.g. TimeLimited 5 and TimeUsed 2 give "x3".
            RemainUser = "x" + (TimeLimited - TimeUsed);
            // Time left is measured against the server clock instead of the device clock and
            // rendered in the session language.
            ExpDate = (TimeEnd - NetStore.Current.RealServerTime).ConvertLongToHourDay(SessionStore.Current.Language);
            // A TimeEnd of zero or less sets no expiry flag, although ExpDate is still computed.
            HaveExpireDate = TimeEnd > 0;
            // The label and its color use the same check: the code already applied to the active
            // booking gets SUsePromotionAfter and Primary, and any other code gets SUsePromotion
            // and ColorRed. With no promotion store the comparison is false.
            StrPromotion = SessionStore.ActiveBooked.PromotionStore?.Code == code.Code ? Strings.SUsePromotionAfter : Strings.SUsePromotion;
            TextColorPromotion = SessionStore.ActiveBooked.PromotionStore?.Code == code.Code ? Colors.Primary : Shared.Business.Resources.Colors.ColorRed;
            TapPromotionCommand = new DelegateCommand(SelectPromotion, 500);
        }

        private void SelectPromotion()
        {
            // Tapping the promotion that is already applied clears Code, so the action receives an
            // empty code in place of the applied one. The cleared Code also stays on this model.
            if (SessionStore.ActiveBooked.PromotionStore?.Code == Code)
            {
                Code = string.Empty;
            }
            TapPromotionAction?.Invoke(Code);
        }
    }
}
