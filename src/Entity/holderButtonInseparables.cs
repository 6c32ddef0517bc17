/*
 * Groups one row's edit box, save and edit buttons, parent layout, previous line text and action
 * type; subclassing Java.Lang.Object lets it go where Android APIs take Java objects.
 */
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using static PrivoTec.Entity.Enumeradores;

namespace PrivoTec.Entity
{
    public class holderButtonInseparables : Java.Lang.Object
    {

        public EditText textLinea { get; set; }
        public Button BotonSave { get; set; }
        public Button BotonEdit { get; set; }
        public LinearLayout Parent { get; set; }
        public string LineaAnterior { get; set; }
        public TipoAccionInseparable TipoAccion { get; set; }

    }
}
