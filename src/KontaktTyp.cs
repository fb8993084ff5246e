/*
 * Creates the KontaktTyp table with an auto-increment int key and a text column Název; Down drops
 * it.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class KontaktTyp : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.KontaktTyp",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Název = c.String(),
                    })
                .PrimaryKey(t => t.ID);
            
        }
        
        public override void Down()
        {
            // Any contact types stored in the table are lost on rollback.
            DropTable("dbo.KontaktTyp");
        }
    }
}
