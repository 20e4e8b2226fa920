using Shared.Business.Form.OldUi;
using Shared.Business.Resources;

namespace Shared.Business.Form
{
    /// <summary>The pickup row of the newer layouts: the address as text; a tap opens the search. No right icon.</summary>
    public class FromAddressLayout : AddressLayoutOldUi
    {
        public FromAddressLayout() : base(Strings.FromAddressHint)
        {
            IsEdit = false;
            IsVisibleRight = false;
        }
    }

    /// <summary>The destination row of the newer layouts, with its clear button.</summary>
    public class ToAddressLayout : AddressLayoutOldUi
    {
        public ToAddressLayout() : base(Strings.ToAddressHint)
        {
            IsEdit = false;
        }
    }
}
