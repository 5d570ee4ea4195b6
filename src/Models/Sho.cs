/*
 * Entity class for one shoe row, held in the Shoes set, with its count in Quantity and its image
 * path in src.
 */
namespace MvcApplication2.Models
{
    using System;
    
    public class Sho
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Details { get; set; }
        public Nullable<double> Price { get; set; }
        public string src { get; set; }
        public Nullable<double> Quantity { get; set; }
    }
}
