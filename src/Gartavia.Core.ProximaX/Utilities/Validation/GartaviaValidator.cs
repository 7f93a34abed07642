/*
 * Implements IGartaviaValidator with an empty body: it holds no state and makes no checks.
 */
using Gartavia.Utilities.Interface;

namespace Gartavia.Utilities.Validation
{
    public class GartaviaValidator : IGartaviaValidator
    {
    }
}
