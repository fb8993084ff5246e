/*
 * Up creates two tables in schema dbo: Adresa, with an identity key and two required
 * single-precision coordinates, and Objekt, holding only an identity key. Down drops them again,
 * Objekt first.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        public override void Up()
        {
            // Identity IDs become serial columns in the migration generator, and PrimaryKey yields
            // the constraint PK_dbo.Adresa.
            CreateTable(
                "dbo.Adresa",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Longitude = c.Single(nullable: false),
                        Latitude = c.Single(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.Objekt",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Objekt");
            DropTable("dbo.Adresa");
        }
    }
}
