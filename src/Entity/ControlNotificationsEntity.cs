using SQLite;

namespace PrivoTec.Entity
{
    /// <summary>
    /// Push notification settings for each user, stored in SQLite.
    /// </summary>
    public class ControlNotificationsEntity
    {
        /// <summary>
        /// The index is not unique, so the table can hold more than one row for the same user.
        /// </summary>
        [Indexed(Name = "Usuario", Unique = false)]
        public string Usuario { get; set; }
        public bool RecibirNotificaciones { get; set; } /* Falso can not receive Notifications. True Can receive Notifications */
        public string RegistrationId { get; set; } /* Para Android (GCM) o IOS */
        public string RegisterIdAPA { get; set; } /* Para Apalabrados*/
    }
}
