/*
 * Registration data plus a password confirmation and a terms acceptance flag, neither bound to a
 * JSON key.
 */
using System;

namespace PrivoTec.Entity
{
    public class RegUserActivityEntity : RegistroUsuarioEntity
    {
        public string ConfirmPassword { get; set; }

        public Boolean TerminosyCondiciones { get; set; }
    }
}
