/*
 * Adds four image columns to Pristup, with ImgID and ImgSize declared non-nullable; Down drops
 * them in reverse order.
 */
namespace dipl.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ImagePristupnost : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Pristup", "ImgID", c => c.Int(nullable: false));
            AddColumn("dbo.Pristup", "ImgSize", c => c.Int(nullable: false));
            AddColumn("dbo.Pristup", "ImgName", c => c.String());
            AddColumn("dbo.Pristup", "ImgData", c => c.Binary());
        }
        
        public override void Down()
        {
            // Dropping them discards any stored image names and bytes, which Up does not bring
            // back.
            DropColumn("dbo.Pristup", "ImgData");
            DropColumn("dbo.Pristup", "ImgName");
            DropColumn("dbo.Pristup", "ImgSize");
            DropColumn("dbo.Pristup", "ImgID");
        }
    }
}
