/*
 * Declares a font-icon key type that adds nothing to its FontAwesomeKey base.
 */
using Shared.Core.Resources;

namespace Shared.Business.Resources
{
    public class Fas5ProLight : FontAwesomeKey
    {
    }
}
