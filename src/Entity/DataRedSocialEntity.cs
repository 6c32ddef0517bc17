/*
 * SQLite row keyed by the string Id, so a second insert with an existing Id conflicts with the
 * primary key.
 */
using SQLite;

namespace PrivoTec.Entity
{
    public class DataRedSocialEntity
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public int TipoRedSocial { get; set; }
        public string Linea { get; set; }
        public string CodigoSMS { get; set; }

        /// <summary>
        /// Builds a one-line text of every field except LastName, in the order shown.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("Id: {0} Name: {1} Email: {2} TipoRedSocial: {3} Linea: {4} CodigoSMS: {5}",
                Id, Name, Email, TipoRedSocial, Linea, CodigoSMS);
        }
    }
}
