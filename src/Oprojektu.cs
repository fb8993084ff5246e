/*
 * Creates the Oprojektu table holding an auto-increment int key and a Popis text column; Down
 * drops it.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Oprojektu : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Oprojektu",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Popis = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        public override void Down()
        {
            // Rolling back discards all rows stored in the table.
            DropTable("dbo.Oprojektu");
        }
    }
}
