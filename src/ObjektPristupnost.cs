/*
 * Migration that adds a dbo.Pristupnost table of six required Boolean flags and links each Objekt
 * row to at most one of them through a nullable PristupnostID foreign key; Down removes the same
 * objects in reverse order.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ObjektPristupnost : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Pristupnost",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        p_mhd = c.Boolean(nullable: false),
                        p_autem = c.Boolean(nullable: false),
                        p_pesi = c.Boolean(nullable: false),
                        p_cesta = c.Boolean(nullable: false),
                        p_parking = c.Boolean(nullable: false),
                        p_venku = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            // The column is a nullable int, so existing Objekt rows get no value and need no
            // matching Pristupnost row.
            AddColumn("dbo.Objekt", "PristupnostID", c => c.Int());
            CreateIndex("dbo.Objekt", "PristupnostID");
            AddForeignKey("dbo.Objekt", "PristupnostID", "dbo.Pristupnost", "ID");
        }
        
        public override void Down()
        {
            // The constraint and index are dropped before the column, and the table is dropped
            // last, so nothing still depends on what is being removed.
            DropForeignKey("dbo.Objekt", "PristupnostID", "dbo.Pristupnost");
            DropIndex("dbo.Objekt", new[] { "PristupnostID" });
            DropColumn("dbo.Objekt", "PristupnostID");
            DropTable("dbo.Pristupnost");
        }
    }
}
