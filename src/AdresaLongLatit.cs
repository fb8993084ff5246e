/*
 * Migration that switches the Longitude and Latitude columns of dbo.Adresa between non-null Single
 * and Decimal(12,6), in both directions.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AdresaLongLatit : DbMigration
    {
        public override void Up()
        {
            // Precision 12 with scale 6 keeps six digits after the point and six before it, so a
            // value such as 48.148598 fits.
            AlterColumn("dbo.Adresa", "Longitude", c => c.Decimal(precision: 12, scale: 6));
            AlterColumn("dbo.Adresa", "Latitude", c => c.Decimal(precision: 12, scale: 6));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Adresa", "Latitude", c => c.Single(nullable: false));
            AlterColumn("dbo.Adresa", "Longitude", c => c.Single(nullable: false));
        }
    }
}
