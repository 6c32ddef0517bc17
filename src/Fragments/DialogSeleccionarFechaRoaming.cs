/*
 * Lets the user pick a start and end date, or an open-ended window, for buying the roaming package
 * it was given, then submits the purchase. OnCreateView fills both date boxes, which stay disabled
 * so only code and the date pickers change their text, and hides the open-ended option for
 * promotional packages. btnActivar_Click reads the boxes back as MM/dd/yyyy in the invariant
 * culture, checks them against today and, for promotional packages, against the package's own end
 * date, writes the dates into bolsaRoaming, calls
 * BolsasRoamingController.Instance.comprarBolsaRoaming and reports the outcome in a
 * DialogRestablecerPass.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System;
using System.Globalization;
using PrivoTec.Entity;
using Android.Graphics;
using PrivoTec.Utils;
using PrivoTec.Manager;

namespace PrivoTec.Fragments
{
    public class DialogSeleccionarFechaRoaming : DialogFragment
    {

        /// <summary>
        /// Used to build the loading and message dialogs and the date pickers, and cast to an
        /// activity in the picker click handlers.
        /// </summary>
        private Context _context;
        /// <summary>
        /// The package being bought; btnActivar_Click overwrites its FechaInicio and FechaFin
        /// before each purchase call.
        /// </summary>
        private MiBolsaRoamingEntity bolsaRoaming;
        /// <summary>
        /// Passed through unchanged to comprarBolsaRoaming together with numeroIdentificacion.
        /// </summary>
        private string linea;
        private string numeroIdentificacion;
        private AssetManager assets;
        private Button     btnActivar;
        private Button     btnCancelar;
        private ImageView  checkIndefinido;
        private TextView   labelCheckIndefinido;
        private ImageView  imgCalendarioFechaInicio;
        private ImageView  imgCalendarioFechaFin;
        private EditText   fechaInicio;
        private EditText   fechaFin;
        /// <summary>
        /// True when the open-ended option is ticked; toggled by imgCheckIndefinido_Click and
        /// forced false for promotional packages.
        /// </summary>
        private bool       _indefinido;
        /// <summary>
        /// Last purchase reply; null or any ResultadoAccion other than Roaming2 counts as a
        /// failure.
        /// </summary>
        private BolsaRoamingEntity resultado;
        private Android.Content.Intent _intent;
        /// <summary>
        /// Loading indicator, replaced by a fresh instance on each Activar click.
        /// </summary>
        private DialogCargando dialog;
        private Typeface fontLight = CustomTypeFace.SourceSansProLight;

        /// <summary>
        /// Keeps the arguments for later use; the open-ended flag starts false, and a loading
        /// dialog is prepared here even though btnActivar_Click makes its own.
        /// </summary>
        public DialogSeleccionarFechaRoaming(Context context, MiBolsaRoamingEntity bolsaSeleccionada, string linea, string numeroIdentificacion, Android.Content.Intent action) 
        {
            this._context              = context;
            this.bolsaRoaming          = bolsaSeleccionada;
            this.linea                 = linea;
            this.numeroIdentificacion  = numeroIdentificacion;
            this._indefinido                = false;

            this._intent               = action;

            dialog = new DialogCargando (context);

        }

        /// <summary>
        /// The untitled style is set before base.OnCreate, since DialogFragment applies the style
        /// when it builds its dialog; reading Assets needs _context to be non-null.
        /// </summary>
        public override void OnCreate (Bundle savedInstanceState)
        {
            
            SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            assets = this._context.Assets;
            base.OnCreate (savedInstanceState);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // Inflated without attaching to container, since the dialog attaches the returned view
            // itself.
            View v = inflater.Inflate (Resource.Layout.DialogSeleccionarFechaRoaming, container, false);

            checkIndefinido    = v.FindViewById<ImageView> (Resource.Id.checkIndefinido);
            fechaInicio        = v.FindViewById<EditText> (Resource.Id.editTextFechaInicio);
            fechaFin           = v.FindViewById<EditText> (Resource.Id.editTextFechaFin);
            btnActivar         = v.FindViewById<Button> (Resource.Id.ButtonActivar);
            btnCancelar        = v.FindViewById<Button> (Resource.Id.buttonCancelar);
            labelCheckIndefinido = v.FindViewById<TextView> (Resource.Id.labelCheckIndefinido);
            imgCalendarioFechaInicio = v.FindViewById<ImageView> (Resource.Id.imgCalendarioFechaInicio);
            imgCalendarioFechaFin    = v.FindViewById<ImageView> (Resource.Id.imgCalendarioFechaFin);

            // Disabled boxes cannot be typed into, so their text is only set by this method and by
            // the date picker callbacks.
            fechaInicio.Enabled = false;
            fechaFin.Enabled = false;

            // Start defaults to today, formatted with the invariant culture so ParseExact in
            // btnActivar_Click reads it back whatever the device locale.
            fechaInicio.Text = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

            // Promocional is matched case-insensitively against si; a promotional package cannot
            // be bought open-ended, so the option is hidden and the flag cleared, and Invisible
            // keeps the layout space, unlike Gone.
            if (bolsaRoaming.Promocional.ToLower().Equals("si")) {
                checkIndefinido.Visibility = ViewStates.Invisible;
                labelCheckIndefinido.Visibility = ViewStates.Invisible;

                _indefinido = false;
            }

            // A promotional package's end box starts at the package's own last day, the latest end
            // it accepts; other packages start with today in both boxes.
            if(bolsaRoaming.Promocional.ToLower().Equals("si")){
                fechaFin.Text = bolsaRoaming.FechaFin;
            }else{
                fechaFin.Text  = DateTime.Now.ToString ("MM/dd/yyyy", CultureInfo.InvariantCulture);
            }


            imgCalendarioFechaInicio.Click               += SetFechaInicio_Click;
            imgCalendarioFechaFin.Click                  += SetFechaFin_Click;
            checkIndefinido.Click                        += imgCheckIndefinido_Click;
            btnActivar.Click                             += btnActivar_Click;
            btnCancelar.Click                            += btnCancelar_Click;

            return v;

        }

        /// <summary>
        /// Runs one purchase attempt: shows the loading dialog, picks the open-ended or dated path
        /// from _indefinido, validates, submits and shows the reply in a DialogRestablecerPass.
        /// Every validation failure shows its message and returns before any purchase call.
        /// </summary>
        async void btnActivar_Click (object sender, EventArgs e)
        {

            // Reassigned so the Dismiss calls below act on the dialog shown by this click.
            dialog = new DialogCargando (_context);
            dialog.Show ();

            if (_indefinido) {

                try {
                    // Open-ended means from today until the same month and day fifteen years
                    // later; AddYears turns a leap day into the last day of February when the
                    // later year has none.
                    var fechaInicioIndefinida = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    var fechaFinIndefinida = DateTime.Now.AddYears(15).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);


                    // Checked after the dates are built but before bolsaRoaming is touched, so a
                    // refused promotional package keeps its own dates.
                    if(bolsaRoaming.Promocional.ToLower().Equals("si")){

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Oops! No puedes comprar una bolsa roaming promocional indefinidamente",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_errorFechaInicio");
                        return;
                    }

                    // The purchase call takes only the package, line and id, so the dates travel
                    // inside bolsaRoaming.
                    bolsaRoaming.FechaInicio = fechaInicioIndefinida;
                    bolsaRoaming.FechaFin    = fechaFinIndefinida;

                    resultado = await BolsasRoamingController.Instance.comprarBolsaRoaming(bolsaRoaming,
                        linea, numeroIdentificacion);

                    // Verificamos que la cosulta al API de bolsas no devuelva error y nos traiga el dato esperado
                    if (resultado != null && resultado.ResultadoAccion.Equals("Roaming2"))
                    {

                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Tu activación ha sido exitosa, ahora puedes disfrutar el servicio",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_compraExitosa");

                    } else {
                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Oops! No hemos podido completar tu solicitud",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_compraFallida");
                    }

                } catch (Exception) {
                    // Any exception from the purchase call, including a reply whose
                    // ResultadoAccion is null, lands here with the generic failure message.
                    dialog.Dismiss();

                    DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                        "Oops! No hemos podido completar tu solicitud",
                        "VOLVER",null);

                    dialogMensaje.Show(this.FragmentManager,"msg_compraFallida");
                }

            } else {

                try {

                    // Promotional packages get the same three checks as other packages plus a
                    // fourth: the end may not pass the package's own FechaFin.
                    if(bolsaRoaming.Promocional.ToLower().Equals("si")){

                        // Formatting now and parsing it back leaves today at midnight, like the
                        // dates parsed from the boxes. Without that, picking today would fail: a
                        // start at midnight compared with a now of 14:30 gives a negative result,
                        // while at midnight both are equal and Compare returns 0.
                        DateTime hoy = DateTime.ParseExact(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), "MM/dd/yyyy", CultureInfo.InvariantCulture);
                        // ParseExact throws FormatException on text not in MM/dd/yyyy, which the
                        // catch below turns into the technical-problems message.
                        DateTime fechaInicioPromocional = DateTime.ParseExact(fechaInicio.Text, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                        DateTime fechaFinPromocional = DateTime.ParseExact(fechaFin.Text, "MM/dd/yyyy", CultureInfo.InvariantCulture);

                        // The package's own dates must also be in MM/dd/yyyy, or parsing throws
                        // into the same catch.
                        DateTime fechaInicioBolsaPromocional = DateTime.ParseExact(bolsaRoaming.FechaInicio, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                        DateTime fechaFinBolsaPromocional    = DateTime.ParseExact(bolsaRoaming.FechaFin, "MM/dd/yyyy", CultureInfo.InvariantCulture);

                        // Checks run in a fixed order, and the first one that fails decides which
                        // message shows.
                        if(DateTime.Compare(fechaInicioPromocional, hoy) < 0){

                            dialog.Dismiss();

                            DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                                "Oops! Al parecer seleccioniaste una fecha de inicio inferior a hoy",
                                "VOLVER",null);

                            dialogMensaje.Show(this.FragmentManager,"msg_errorFechaInicio");

                            return;
                        }

                        if(DateTime.Compare( fechaFinPromocional, hoy) < 0){

                            dialog.Dismiss();

                            DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                                "Oops! Al parecer seleccioniaste una fecha de finalización inferior a hoy",
                                "VOLVER",null);

                            dialogMensaje.Show(this.FragmentManager,"msg_errorFechaFin");

                            return;
                        }

                        // Only a start strictly after the end is refused, so a one-day window with
                        // equal dates goes through.
                        if(DateTime.Compare( fechaInicioPromocional, fechaFinPromocional) > 0){

                            dialog.Dismiss();

                            DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                                "Oops! Al parecer seleccionaste una fecha de inicio superior a la fecha de finalización",
                                "VOLVER",null);

                            dialogMensaje.Show(this.FragmentManager,"msg_errorFechaInicioFin");

                            return;
                        }


                        // A chosen end on the package's last day passes, since Compare gives 0,
                        // while the day after gives a positive result and is refused.
                        if (DateTime.Compare( fechaFinPromocional, fechaFinBolsaPromocional) > 0 ) {
                            dialog.Dismiss();

                            DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                                "Oops! Al parecer seleccioniaste una fecha de finalización superior a la permitida",
                                "VOLVER",null);

                            dialogMensaje.Show(this.FragmentManager,"msg_errorFechaFinBolsa");

                            return;
                        }

                        // Si las fechas de la tarifa promocional son correctas

                        string fechaFinBolsa = bolsaRoaming.FechaFin;
                        // Re-formatting the parsed dates writes them back in the same invariant
                        // MM/dd/yyyy form before submission.
                        bolsaRoaming.FechaInicio = fechaInicioPromocional.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                        bolsaRoaming.FechaFin    = fechaFinPromocional.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ;

                        resultado = await BolsasRoamingController.Instance.comprarBolsaRoaming(bolsaRoaming,
                            linea, numeroIdentificacion);
                        // The package's own last day stays its limit for another try.
                        bolsaRoaming.FechaFin = fechaFinBolsa;

                        // Verificamos que la cosulta al API de bolsas no devuelva error y nos traiga el dato esperado
                        if (resultado != null && resultado.ResultadoAccion.Equals("Roaming2"))
                        {

                            dialog.Dismiss();

                            DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                                "Tu bolsa roaming ha sido comprada exitosamente",
                                "VOLVER",null);

                            dialogMensaje.Show(this.FragmentManager,"msg_compraExitosa");

                        } else {
                            dialog.Dismiss();

                            DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                                "Oops! No hemos podido completar tu solicitud",
                                "VOLVER",null);

                            dialogMensaje.Show(this.FragmentManager,"msg_compraFallida");
                        }


                        // Ends the promotional path here so it never falls through to the general
                        // checks and a second purchase call.
                        return;
                    }

                    // Validar si la fecha de inicio es superior a hoy
                    var fechaActual = DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

                    // Si todo esta correcto capturamos la fecha de inicio y la de finalización

                    DateTime today = DateTime.ParseExact(fechaActual, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                    // Non-promotional packages have no upper limit on the end date; only the three
                    // checks below apply.
                    DateTime fechaInicioSeleccionada = DateTime.ParseExact( fechaInicio.Text, "MM/dd/yyyy", CultureInfo.InvariantCulture);
                    DateTime fechaFinSeleccionada = DateTime.ParseExact( fechaFin.Text, "MM/dd/yyyy", CultureInfo.InvariantCulture);

                    if(DateTime.Compare(fechaInicioSeleccionada, today) < 0){

                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Oops! Al parecer seleccioniaste una fecha de inicio inferior a hoy",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_errorFechaInicio");

                        return;
                    }

                    if(DateTime.Compare( fechaFinSeleccionada, today) < 0){

                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Oops! Al parecer seleccioniaste una fecha de finalización inferior a hoy",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_errorFechaFin");

                        return;
                    }

                    if(DateTime.Compare( fechaInicioSeleccionada, fechaFinSeleccionada) > 0){

                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Oops! Al parecer seleccionaste una fecha de inicio superior a la fecha de finalización",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_errorFechaInicioFin");

                        return;
                    }



                    // Unlike the promotional branch, these dates are left on bolsaRoaming after
                    // the call.
                    bolsaRoaming.FechaInicio = fechaInicioSeleccionada.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                    bolsaRoaming.FechaFin    = fechaFinSeleccionada.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) ;


                    resultado = await BolsasRoamingController.Instance.comprarBolsaRoaming(bolsaRoaming,
                        linea, numeroIdentificacion);

                    // Verificamos que la cosulta al API de bolsas no devuelva error y nos traiga el dato esperado
                    if (resultado != null && resultado.ResultadoAccion.Equals("Roaming2"))
                    {

                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Tu bolsa roaming ha sido comprada exitosamente",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_compraExitosa");

                    } else {
                        dialog.Dismiss();

                        DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                            "Oops! Tu bolsa roaming no ha sido comprada.",
                            "VOLVER",null);

                        dialogMensaje.Show(this.FragmentManager,"msg_compraFallida");
                    }

                } catch (Exception) {
                    // Covers parse failures and any error from the purchase call; this path shows
                    // a technical-problems text, unlike the open-ended path's catch.
                    dialog.Dismiss();

                    DialogRestablecerPass dialogMensaje = new DialogRestablecerPass(_context,
                        "Oops! Hemos tenido problemas técnicos y no hemos podido completar tu solicitud",
                        "VOLVER",null);

                    dialogMensaje.Show(this.FragmentManager,"msg_compraFallida");
                }
            }

        }

        /// <summary>
        /// Closes without buying; bolsaRoaming keeps whatever dates an earlier attempt wrote into
        /// it.
        /// </summary>
        private void btnCancelar_Click (object sender, EventArgs e){
            this.Dialog.Dismiss ();
        }
        

        /// <summary>
        /// Opens a date picker on today; Android months are zero-based, hence Month - 1, so March
        /// is passed as 2.
        /// </summary>
        void SetFechaInicio_Click (object sender, EventArgs e)
        {
            ActionBarActivity activity = (ActionBarActivity)_context;
            DateTime today = DateTime.Today;

            DatePickerDialog dialog = new DatePickerDialog (_context, OnFechaInicioSet, today.Year, today.Month - 1, today.Day);
            // MinDate takes milliseconds since the Unix epoch in UTC; converting local midnight
            // today to UTC and subtracting the epoch blocks every earlier day in the picker.
            dialog.DatePicker.MinDate = (long)(today.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            dialog.Show ();
        }

        /// <summary>
        /// Same picker and lower limit as SetFechaInicio_Click, but the result goes to the end box.
        /// </summary>
        void SetFechaFin_Click (object sender, EventArgs e)
        {
            ActionBarActivity activity = (ActionBarActivity)_context;
            DateTime today = DateTime.Today;

            DatePickerDialog dialog = new DatePickerDialog (_context, OnFechaFinSet, today.Year, today.Month - 1, today.Day);
            dialog.DatePicker.MinDate = (long)(today.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

            dialog.Show ();
        }

        /// <summary>
        /// e.Date is a DateTime with one-based months, so no adjustment is needed before
        /// formatting.
        /// </summary>
        void OnFechaInicioSet (object sender, DatePickerDialog.DateSetEventArgs e)
        {

            fechaInicio.Text = e.Date.ToString ("MM/dd/yyyy", CultureInfo.InvariantCulture);

        }

        void OnFechaFinSet (object sender, DatePickerDialog.DateSetEventArgs e)
        {
            fechaFin.Text = e.Date.ToString ("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Flips _indefinido and swaps the check drawable to match; btnActivar_Click reads the
        /// flag, and the hidden control of a promotional package never raises this handler.
        /// </summary>
        void imgCheckIndefinido_Click (object sender, EventArgs e) {

            if (!_indefinido) {
                checkIndefinido.SetBackgroundResource (Resource.Drawable.checkBox_checked);
                _indefinido = true;

            } else {
                _indefinido = false;
                checkIndefinido.SetBackgroundResource (Resource.Drawable.checkbox_sinchequear);
            }
        }
    }
}
