/*
 * Login account entity; MetadataType applies UserMetaData's annotations, such as the required
 * UserName and Password, to these properties.
 */
namespace MvcApplication2.Models
{
    using System.ComponentModel.DataAnnotations;
    
    [MetadataType(typeof(UserMetaData))]
    public class User
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
    }
}
