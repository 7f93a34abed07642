/*
 * Declares no members; GartaviaValidator implements it and adds none either.
 */
namespace Gartavia.Utilities.Interface
{
    public interface IGartaviaValidator
    {
    }
}
