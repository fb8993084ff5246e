/*
 * Adds a required boolean Skryto column to Objekt, and Down drops it again.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Objekt_Skryto : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Objekt", "Skryto", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Objekt", "Skryto");
        }
    }
}
