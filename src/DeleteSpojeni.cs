/*
 * Drops the Spojeni table and the Objekt column referencing it; Down rebuilds both, but the
 * recreated table holds no rows.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DeleteSpojeni : DbMigration
    {
        public override void Up()
        {
            // Key and index depend on SpojeniID, so they go first, then the column, then the table
            // it referenced.
            DropForeignKey("dbo.Objekt", "SpojeniID", "dbo.Spojeni");
            DropIndex("dbo.Objekt", new[] { "SpojeniID" });
            DropColumn("dbo.Objekt", "SpojeniID");
            DropTable("dbo.Spojeni");
        }
        
        public override void Down()
        {
            // Created first so the foreign key added last has a table to reference.
            CreateTable(
                "dbo.Spojeni",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        ZeZastaveniID = c.String(),
                        DoZastaveniID = c.String(),
                        Zpozdeni = c.String(),
                        CasOdjezdu = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
            AddColumn("dbo.Objekt", "SpojeniID", c => c.Int(nullable: false));
            CreateIndex("dbo.Objekt", "SpojeniID");
            AddForeignKey("dbo.Objekt", "SpojeniID", "dbo.Spojeni", "ID", cascadeDelete: true);
        }
    }
}
