/*
 * EF context for the app: one set per entity, plus model rules that keep table names equal to the
 * class names, fix the coordinates' decimal precision and map Objekt's two many-to-many
 * collections onto named join tables.
 */
namespace dipl.Models
{
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;

    public class DiplContext : DbContext
    {
        public DbSet<Objekt> Objekt { get; set; }
        public DbSet<Adresa> Adresa { get; set; }
        public DbSet<Stitek> Stitek { get; set; }
        public DbSet<Pristup> Pristup { get; set; }
        public DbSet<Oprojektu> Oprojektu { get; set; }
        public DbSet<KontaktTyp> KontaktTyp { get; set; }
        public DbSet<Kontakt> Kontakt { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // Precision 12 and scale 6 allow six digits before the point and six after, stored as
            // numeric(12,6).
            modelBuilder.Entity<Adresa>().Property(a => a.Longitude).HasPrecision(12, 6);
            modelBuilder.Entity<Adresa>().Property(a => a.Latitude).HasPrecision(12, 6);
            // WithMany() leaves Stitek without a collection back to Objekt; the left key refers to
            // Objekt and the right key to Stitek.
            modelBuilder.Entity<Objekt>().HasMany(o => o.Stitky).WithMany()
                .Map(m => m.ToTable("ObjektStitek").MapLeftKey("ObjektId").MapRightKey("StitekId"));
            modelBuilder.Entity<Objekt>().HasMany(o => o.Pristupy).WithMany()
                .Map(m => m.ToTable("ObjektPristupnost").MapLeftKey("ObjektId").MapRightKey("PristupnostID"));
        }
    }
}
