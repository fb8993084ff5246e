/*
 * Entity classes that DiplContext maps to tables. Each int ID is the key, and the virtual members
 * are navigation properties that EF can load lazily through proxies.
 */
namespace dipl.Models
{
    using System.Collections.Generic;

    public class Objekt
    {
        public int ID { get; set; }
        /// <summary>
        /// A non-nullable bool gives a required column, so rows that already exist when it is added
        /// get false.
        /// </summary>
        public bool Skryto { get; set; }
        public virtual ICollection<Stitek> Stitky { get; set; }
        public virtual ICollection<Pristup> Pristupy { get; set; }
    }

    public class Adresa
    {
        public int ID { get; set; }
        /// <summary>
        /// Nullable, so the coordinate columns accept NULL; DiplContext sets their precision.
        /// </summary>
        public decimal? Longitude { get; set; }
        public decimal? Latitude { get; set; }
    }

    public class Stitek
    {
        public int ID { get; set; }
        public string Nazev { get; set; }
        public string Popis { get; set; }
    }

    public class Pristup
    {
        public int ID { get; set; }
        public string PristupCol { get; set; }
        public string PocetBoduCol { get; set; }
        public int ImgID { get; set; }
        public int ImgSize { get; set; }
        public string ImgName { get; set; }
        public byte[] ImgData { get; set; }
    }

    public class Oprojektu
    {
        public int ID { get; set; }
        public string Popis { get; set; }
    }

    public class KontaktTyp
    {
        public int ID { get; set; }
        public string Nazev { get; set; }
    }

    public class Kontakt
    {
        public int ID { get; set; }
        /// <summary>
        /// KontaktTypID and ObjektID are the foreign keys of the two references below. Because they
        /// are non-nullable ints, both are required and deletes cascade to them.
        /// </summary>
        public int KontaktTypID { get; set; }
        public int ObjektID { get; set; }
        public string Hodnota { get; set; }
        public virtual KontaktTyp KontaktTyp { get; set; }
        public virtual Objekt Objekt { get; set; }
    }
}
