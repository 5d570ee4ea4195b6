/*
 * Holds validation rules for cloth and admin data, where each Required field fails model
 * validation when it is empty, plus the Cart row shape that CheckOut reads.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace MvcApplication2.Models
{
    public class ClothMetaData
    {
        public int Id { get; set; }
        [Required(ErrorMessage = "This Field is required")]
        public string Name { get; set; }
        [Required(ErrorMessage = "This Field is required")]
        public string Details { get; set; }
        /// <summary>
        /// The type allows null, but Required makes a missing price fail validation.
        /// </summary>
        [Required(ErrorMessage = "This Field is required")]
        public Nullable<double> Price { get; set; }
        [Required(ErrorMessage = "This Field is required")]
        public string src { get; set; }
    }

    public class AdminMetaData
    {
        public int Id { get; set; }
        [Required(ErrorMessage = "This Field is required")]
        public string UserName { get; set; }
        [Required(ErrorMessage = "This Field is required")]
        public string Password { get; set; }
    }

    /// <summary>
    /// Cart rows are tied to a user by UserName, and CheckOut adds up their Price values.
    /// </summary>
    public class Cart
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string ProductName { get; set; }
        public Nullable<double> Price { get; set; }
        public Nullable<double> Quantity { get; set; }
    }
}
