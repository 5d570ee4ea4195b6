/*
 * Entity class for one mobile phone row; its image path is held in imagesrc rather than src, and
 * its count in Quantiy.
 */
namespace MvcApplication2.Models
{
    using System;
    
    public class Mobile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Details { get; set; }
        public Nullable<double> Price { get; set; }
        public string imagesrc { get; set; }
        public Nullable<double> Quantiy { get; set; }
    }
}
