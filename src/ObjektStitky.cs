/*
 * Adds tags: a Stitek table with name and description text, and an ObjektStitek join table that
 * links each Objekt to many Stitek rows and back. Down undoes Up in reverse, removing the join
 * table's foreign keys and indexes before the tables, and dropping the join table before Stitek,
 * which it references.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ObjektStitky : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Stitek",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Nazev = c.String(),
                        Popis = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            // The composite key allows each object–tag pair only once. Cascade delete removes
            // links when an object or a tag is deleted.
            CreateTable(
                "dbo.ObjektStitek",
                c => new
                    {
                        ObjektId = c.Int(nullable: false),
                        StitekId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ObjektId, t.StitekId })
                .ForeignKey("dbo.Objekt", t => t.ObjektId, cascadeDelete: true)
                .ForeignKey("dbo.Stitek", t => t.StitekId, cascadeDelete: true)
                .Index(t => t.ObjektId)
                .Index(t => t.StitekId);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ObjektStitek", "StitekId", "dbo.Stitek");
            DropForeignKey("dbo.ObjektStitek", "ObjektId", "dbo.Objekt");
            DropIndex("dbo.ObjektStitek", new[] { "StitekId" });
            DropIndex("dbo.ObjektStitek", new[] { "ObjektId" });
            DropTable("dbo.ObjektStitek");
            DropTable("dbo.Stitek");
        }
    }
}
