/*
 * Holds only annotations for User: UserName and Password are required with an error message, and
 * Email carries the EmailAddress data type.
 */
using System.ComponentModel.DataAnnotations;
namespace MvcApplication2.Models
{
    public class UserMetaData
    {
        public int Id { get; set; }
        [Required(ErrorMessage="This Field is required")]
        public string UserName { get; set; }
        [Required(ErrorMessage="This Field is Required")]
        public string Password { get; set; }
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
    }
}
