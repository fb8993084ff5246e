/*
 * Creates the Kontakt table joining Objekt and KontaktTyp with a text value, and swaps
 * KontaktTyp's Název column for Nazev; Down reverses both.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Kontakt_KontaktTyp_Objekt : DbMigration
    {
        public override void Up()
        {
            // Cascade delete on both keys means removing a KontaktTyp or an Objekt also deletes
            // its Kontakt rows.
            CreateTable(
                "dbo.Kontakt",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        KontaktTypID = c.Int(nullable: false),
                        ObjektID = c.Int(nullable: false),
                        Hodnota = c.String(),
                    })
                .PrimaryKey(t => t.ID)
                .ForeignKey("dbo.KontaktTyp", t => t.KontaktTypID, cascadeDelete: true)
                .ForeignKey("dbo.Objekt", t => t.ObjektID, cascadeDelete: true)
                .Index(t => t.ObjektID)
                .Index(t => t.KontaktTypID);
            
            // Nazev starts empty; Up copies nothing from Název before dropping it.
            AddColumn("dbo.KontaktTyp", "Nazev", c => c.String());
            DropColumn("dbo.KontaktTyp", "Název");
        }
        
        public override void Down()
        {
            AddColumn("dbo.KontaktTyp", "Název", c => c.String());
            // Foreign keys and indexes are removed before the Kontakt table itself, the reverse of
            // how Up built them.
            DropForeignKey("dbo.Kontakt", "ObjektID", "dbo.Objekt");
            DropForeignKey("dbo.Kontakt", "KontaktTypID", "dbo.KontaktTyp");
            DropIndex("dbo.Kontakt", new[] { "KontaktTypID" });
            DropIndex("dbo.Kontakt", new[] { "ObjektID" });
            DropColumn("dbo.KontaktTyp", "Nazev");
            DropTable("dbo.Kontakt");
        }
    }
}
