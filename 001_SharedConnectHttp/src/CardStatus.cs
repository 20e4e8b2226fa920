/*
 * Card transaction kinds, each with a Vietnamese Description attribute; numbering starts at 1, so
 * default(CardStatus), which is 0, names no member.
 */
namespace Shared.Connect.Http
{
    public enum CardStatus
    {
        [System.ComponentModel.Description("Thanh toán")]
        Paid =1,
        [System.ComponentModel.Description("Nạp tiền")]
        Topup = 2,
        [System.ComponentModel.Description("Đổi điểm")]
        Exchange =3,
        [System.ComponentModel.Description("Thất bại")]
        Fail = 4
    }
}
