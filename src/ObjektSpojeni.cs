/*
 * Migration that creates dbo.Spojeni with an identity key and four free-text columns, and points
 * Objekt at it through an optional SpojeniID foreign key; Down undoes this.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ObjektSpojeni : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Spojeni",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        nazev = c.String(),
                        doporuceny_presun = c.String(),
                        postup = c.String(),
                        poznamka = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            // The column is nullable, so Objekt rows already in the table stay valid with no
            // Spojeni.
            AddColumn("dbo.Objekt", "SpojeniID", c => c.Int());
            CreateIndex("dbo.Objekt", "SpojeniID");
            AddForeignKey("dbo.Objekt", "SpojeniID", "dbo.Spojeni", "ID");
        }
        
        public override void Down()
        {
            // This is the reverse of Up: the foreign key and index come off before the column, and
            // the table is dropped last.
            DropForeignKey("dbo.Objekt", "SpojeniID", "dbo.Spojeni");
            DropIndex("dbo.Objekt", new[] { "SpojeniID" });
            DropColumn("dbo.Objekt", "SpojeniID");
            DropTable("dbo.Spojeni");
        }
    }
}
