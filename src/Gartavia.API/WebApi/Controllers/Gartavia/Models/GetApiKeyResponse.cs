/*
 * Holds an API key with its Owner and PointingTo values and an expiry, which stays
 * DateTime.MinValue when unset.
 */
using System;

namespace Gartavia.WebApi.Controllers.Gartavia.Models
{
    public class GetApiKeyResponse
    {
        public string Owner { get; set; }
        public string PointingTo { get; set; }
        public string Key { get; set; }
        public DateTime Expiry { get; set; }
    }
}
