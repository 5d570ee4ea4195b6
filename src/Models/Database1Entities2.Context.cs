/*
 * Entity Framework context for the shop's database, with one set per table, connecting through the
 * connection string named Database1Entities2 in configuration. OnModelCreating throws
 * UnintentionalCodeFirstException, so the model has to come from database-first mapping metadata,
 * not from these classes.
 */
namespace MvcApplication2.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities2 : DbContext
    {
        public Database1Entities2()
            : base("name=Database1Entities2")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Admin> Admins { get; set; }
        public DbSet<Cart> Carts { get; set; }
        public DbSet<Cloth> Clothes { get; set; }
        public DbSet<Laptop> Laptops { get; set; }
        public DbSet<Mobile> Mobiles { get; set; }
        public DbSet<Sho> Shoes { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
