namespace dipl.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;

    internal sealed class Configuration : DbMigrationsConfiguration<dipl.Models.DiplContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(dipl.Models.DiplContext context)
        {
            //  This method will be called after migrating to the latest version.
        }
    }
}
