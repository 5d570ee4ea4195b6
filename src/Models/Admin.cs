/*
 * Entity for one admin account; its validation attributes come from AdminMetaData through
 * MetadataType.
 */
namespace MvcApplication2.Models
{
    using System.ComponentModel.DataAnnotations;
    
    [MetadataType(typeof(AdminMetaData))]
    public class Admin
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
