/*
 * Wraps a single payload string that starts empty rather than null.
 */
namespace Gartavia.WebApi.Controllers.Gartavia.Models
{
    public class PayloadViewModel
    {
        public string Payload { get; set; } = "";
    }
}
