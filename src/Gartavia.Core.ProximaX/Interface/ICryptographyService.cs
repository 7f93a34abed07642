/*
 * Declares no members, so CryptographyService, which implements it, owes it no methods.
 */
namespace Gartavia.Core.Interface
{
    public interface ICryptographyService
    {
    }
}
