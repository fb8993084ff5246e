/*
 * Replaces the single nullable PristupnostID column on Objekt, which pointed at the Pristupnost
 * table, with a many-to-many relation through ObjektPristupnost to a new Pristup table. Up removes
 * the old foreign key and index first, then builds the new tables, and only then drops the column
 * and the old table, since the database refuses to drop objects a constraint or index still uses.
 * Down rebuilds the former shape in reverse order. Neither direction copies rows between the old
 * and new tables.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ObjektPristupnosti : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("dbo.Objekt", "PristupnostID", "dbo.Pristupnost");
            DropIndex("dbo.Objekt", new[] { "PristupnostID" });
            CreateTable(
                "dbo.Pristup",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        PristupCol = c.String(),
                        PocetBoduCol = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            // The join column is named PristupnostID but references dbo.Pristup, created just
            // above. The composite key stores each pair once, and cascade delete removes links
            // when either side is deleted.
            CreateTable(
                "dbo.ObjektPristupnost",
                c => new
                    {
                        ObjektId = c.Int(nullable: false),
                        PristupnostID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ObjektId, t.PristupnostID })
                .ForeignKey("dbo.Objekt", t => t.ObjektId, cascadeDelete: true)
                .ForeignKey("dbo.Pristup", t => t.PristupnostID, cascadeDelete: true)
                .Index(t => t.ObjektId)
                .Index(t => t.PristupnostID);
            
            DropColumn("dbo.Objekt", "PristupnostID");
            DropTable("dbo.Pristupnost");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.Pristupnost",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Pristupnost = c.Boolean(nullable: false),
                        VozikColna = c.Boolean(nullable: false),
                        Sluch = c.Boolean(nullable: false),
                        Zrak = c.Boolean(nullable: false),
                        Autisti = c.Boolean(nullable: false),
                        Tabor = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ID);
            
            AddColumn("dbo.Objekt", "PristupnostID", c => c.Int());
            // Constraints and indexes are dropped before their tables. The join table goes before
            // Pristup because its foreign key points there.
            DropForeignKey("dbo.ObjektPristupnost", "PristupnostID", "dbo.Pristup");
            DropForeignKey("dbo.ObjektPristupnost", "ObjektId", "dbo.Objekt");
            DropIndex("dbo.ObjektPristupnost", new[] { "PristupnostID" });
            DropIndex("dbo.ObjektPristupnost", new[] { "ObjektId" });
            DropTable("dbo.ObjektPristupnost");
            DropTable("dbo.Pristup");
            CreateIndex("dbo.Objekt", "PristupnostID");
            AddForeignKey("dbo.Objekt", "PristupnostID", "dbo.Pristupnost", "ID");
        }
    }
}
