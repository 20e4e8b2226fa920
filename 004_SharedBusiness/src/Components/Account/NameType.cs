using System.ComponentModel;

namespace Shared.Business.Components.Account
{
    /// <summary>How the customer is addressed (the sign-up's Mrs).</summary>
    public enum NameType
    {
        [Description("Mr")] Mr,
        [Description("Mrs")] Mrs,
        [Description("Ms")] Ms
    }
}
