/*
 * Binds display values for several card layouts, grouped by key prefix: dsg1x4, dsgCruz1x4, dsg1x1
 * and dsg1x6 each carry titles and a value, and most also an expiry date, all as strings.
 */
namespace PrivoTec.Entity
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Android.Content;

    public class GeneralItemSectionDesingEntity
    {
        [JsonProperty(PropertyName = "dsg1x4Title1")]
        public string Dsg1x4Title1 { get; set; }
        [JsonProperty(PropertyName = "dsg1x4Val")]
        public string Dsg1x4Val { get; set; }
        [JsonProperty(PropertyName = "dsg1x4Title2")]
        public string Dsg1x4Title2 { get; set; }
        [JsonProperty(PropertyName = "dsg1x4ExpireDate")]
        public string Dsg1x4ExpireDate { get; set; }

        [JsonProperty(PropertyName = "dsgCruz1x4Title1")]
        public string DsgCruz1x4Title1 { get; set; }
        [JsonProperty(PropertyName = "dsgCruz1x4Val")]
        public string DsgCruz1x4Val { get; set; }
        [JsonProperty(PropertyName = "dsgCruz1x4Title2")]
        public string DsgCruz1x4Title2 { get; set; }
        [JsonProperty(PropertyName = "dsgCruz1x4ExpireDate")]
        public string DsgCruz1x4ExpireDate { get; set; }

        [JsonProperty(PropertyName = "dsg1x1Title1")]
        public string Dsg1x1Title1 { get; set; }
        [JsonProperty(PropertyName = "dsg1x1Val")]
        public string Dsg1x1Val { get; set; }
        [JsonProperty(PropertyName = "dsg1x1Title2")]
        public string Dsg1x1Title2 { get; set; }

        //DATOS DEL BOLSILLO
        [JsonProperty(PropertyName = "dsg1x6Val")]
        public string Dsg1x6Val { get; set; }
        /// <summary>
        /// dsg1x6Img arrives as a string; the integer image value lives separately in
        /// ResourceImage.
        /// </summary>
        [JsonProperty(PropertyName = "dsg1x6Img")]
        public string Dsg1x6Img { get; set; }
        [JsonProperty(PropertyName = "dsg1x6Title")]
        public string Dsg1x6Title { get; set; }
        /// <summary>
        /// This key starts with a capital D, unlike every other key here, and is written with that
        /// spelling when the object is serialized.
        /// </summary>
        [JsonProperty(PropertyName = "Dsg1x6ExpireDate")]
        public string Dsg1x6ExpireDate { get; set; }

        /// <summary>
        /// With no attribute it goes by its own name, and it is the only int among these
        /// properties; all the others are strings.
        /// </summary>
        public int ResourceImage { get; set; }
    }
}
