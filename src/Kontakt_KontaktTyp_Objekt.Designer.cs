namespace dipl.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Kontakt_KontaktTyp_Objekt : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Kontakt_KontaktTyp_Objekt));
        
        string IMigrationMetadata.Id
        {
            get { return "201603012028576_Kontakt_KontaktTyp_Objekt"; }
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
