// Stand-in: the provider manifest of the small EF6 provider for PostgreSQL in stubs/. It maps EF's
// primitive types to the store types listed in ProviderManifest.xml.
namespace Npgsql
{
    using System;
    using System.Data.Entity.Core.Common;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Linq;
    using System.Xml;

    public class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.ProviderManifest.xml")))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            return TypeUsage.CreateDefaultTypeUsage(
                PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var storeType = GetStoreTypes().First(t => t.PrimitiveTypeKind == kind);
            Facet precision, scale;

            return kind == PrimitiveTypeKind.Decimal
                   && edmType.Facets.TryGetValue("Precision", false, out precision)
                   && edmType.Facets.TryGetValue("Scale", false, out scale)
                ? TypeUsage.CreateDecimalTypeUsage(storeType, (byte)precision.Value, (byte)scale.Value)
                : TypeUsage.CreateDefaultTypeUsage(storeType);
        }

        /// <summary>
        /// This stub throws for every information type, while the EF6 Npgsql manifest returns its
        /// store schema definition and mapping.
        /// </summary>
        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }
}
