namespace dipl.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ObjektStitky : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ObjektStitky));
        
        string IMigrationMetadata.Id
        {
            get { return "201601312129341_ObjektStitky"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
