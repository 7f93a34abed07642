namespace Gartavia.Models.DTO
{
    /// <summary>
    /// A player as the platform reports it.
    /// </summary>
    public class AccountDto
    {
        public string UserId { get; set; }
        public string Username { get; set; }
        public string ProfilePicture { get; set; }
    }
}
