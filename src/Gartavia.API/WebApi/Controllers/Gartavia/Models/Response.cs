/*
 * Generic reply envelope: any view model object, a message, and a success flag that defaults to
 * false.
 */
namespace Gartavia.WebApi.Controllers.Gartavia.Models
{
    public class Response
    {
        public object ViewModel { get; set; } = null;
        public string Message { get; set; } = null;
        public bool Success { get; set; } = false;
    }
}
