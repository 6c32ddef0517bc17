/*
 * Defines several Android dialog fragments. Each one gets its context, texts and optional target
 * Intent through its constructor, sets a no-title style in OnCreate, and applies the
 * CustomTypeFace fonts when it builds its view. One dialog confirms a change to the caller's
 * preferred numbers. It checks prepaid balance, sends the data through InseparablesController,
 * resets the caller's buttons on failure and reports the outcome in a DialogGeneralCustomButton.
 * Another dialog lists the resources of a bundle with an icon for each. Two dialogs fetch a URL
 * from PreguntameController and open it in the browser. The remaining two show a message with one
 * button, and one of those can start an activity when it is closed.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using PrivoTec.Manager;
using PrivoTec.Entity;
using Android.Content.Res;
using Android.Support.V7.App;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Utils;
using System.Collections.Generic;

namespace PrivoTec.Fragments
{
    /// <summary>
    /// Confirmation dialog with cancel and accept buttons. Cancel hands control back to the
    /// caller's row. Accept may stop early on low prepaid balance; otherwise it runs
    /// setInseparables, which submits _dataInseparable and opens a result dialog.
    /// </summary>
    public class DialogGuardarCambiarInseparable : DialogFragment
    {
        /// <summary>
        /// Used to read assets and to build intents. In setInseparables it is also cast to
        /// ActionBarActivity to reach a FragmentManager, so it must be an ActionBarActivity
        /// whenever the request is actually sent.
        /// </summary>
        Context _context;
        AssetManager assets;
        String _textMensaje;
        /// <summary>
        /// Started on cancel when it is not null. setInseparables overwrites it with
        /// ActivityInseparables on success, or fills it with ActivityRecarga when it is null and
        /// the code is unrecognised, then passes it to the result dialog.
        /// </summary>
        Intent _intent;
        InseparableSaveUpdateEntity _dataInseparable;
        /// <summary>
        /// Holds the result dialog created at the end of setInseparables; nothing else writes to
        /// it.
        /// </summary>
        DialogGeneralCustomButton dialog2;
        /// <summary>
        /// Caller's holder for the row's save and edit buttons and its text field. The cancel path
        /// and the failure results restore the editable state: save enabled with bntsalvar2, edit
        /// disabled with the grey background.
        /// </summary>
        PrivoTec.Entity.holderButtonInseparables _objeto;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        /// <summary>
        /// Everything lives in fields rather than in fragment arguments, so this state exists only
        /// in this instance.
        /// </summary>
        public DialogGuardarCambiarInseparable(Context context, string textMensaje, Intent action, InseparableSaveUpdateEntity dataInseparable, PrivoTec.Entity.holderButtonInseparables objeto)
        {
            _context = context;
            _textMensaje = textMensaje;
            _intent = action;
            _dataInseparable = dataInseparable;
            _objeto = objeto;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            // The style is set before base.OnCreate so that it is already in place when the dialog
            // is created.
            this.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            assets = _context.Assets;
            base.OnCreate(savedInstanceState);

        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // This layout has a title label, which is hidden below. SetPadding takes pixel values,
            // so the padding does not scale with screen density.
            var view = inflater.Inflate(Resource.Layout.dialog1buttonSinTitulo, container, false);
            var btnCancelar = view.FindViewById<Button>(Resource.Id.btn_cancelar_dialog);
            var btnOk = view.FindViewById<Button>(Resource.Id.btn_ok_dialog);
            TextView tituloVistaDialog = view.FindViewById<TextView>(Resource.Id.lblTituloVistaDialog);
            TextView msgVistaDlg = view.FindViewById<TextView>(Resource.Id.lblMensajeVistaDlg);
            tituloVistaDialog.Visibility = ViewStates.Gone;
            msgVistaDlg.SetTypeface(fontLight, fontLight.Style);
            msgVistaDlg.SetPadding(50, 32, 50, 21);
            btnCancelar.SetTypeface(fontSemibold, fontSemibold.Style);
            btnOk.SetTypeface(fontSemibold, fontSemibold.Style);
            // Only the OK label is replaced; the cancel button keeps the text from the layout.
            btnOk.Text = "ACEPTAR";
            msgVistaDlg.Text = _textMensaje;
            btnCancelar.Click += new EventHandler(btnCancel_Click);
            btnOk.Click += new EventHandler(btnAccept_Click);
            return view;

        }
        /// <summary>
        /// Dismisses the dialog, then makes the row editable again: save and the text field are
        /// enabled and edit is disabled. After that it opens _intent if one was supplied.
        /// </summary>
        async void btnCancel_Click(object sender, EventArgs e)
        {
            Dialog.Dismiss();
            _objeto.BotonSave.Enabled = true;
            _objeto.BotonSave.SetBackgroundResource(Resource.Drawable.bntsalvar2);
            _objeto.textLinea.Enabled = true;
            _objeto.BotonEdit.Enabled = false;
            _objeto.BotonEdit.SetBackgroundResource(Resource.Drawable.bntEditarGris);
            if (_intent != null)
            {
                this.StartActivity(_intent);
            }


        }
        /// <summary>
        /// The dialog closes first. The line type and action ids are converted to int, where null
        /// becomes 0, and compared with the enum members' GetHashCode(), which for int-based enums
        /// is the member value. Only a prepaid line doing Actualizar gets a balance check. For
        /// example, SaldoActual 2 with CostoCambio 5 shows the recharge dialog and sends nothing,
        /// while 5 against 5 is not less, so the request goes ahead. Every other combination calls
        /// setInseparables directly.
        /// </summary>
        async void btnAccept_Click(object sender, EventArgs e)
        {
            Dialog.Dismiss();

            if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.Prepago.GetHashCode())
            {
                if (TipoAccionInseparable.Actualizar.GetHashCode() == Convert.ToInt32(_dataInseparable.IdTipoAccion))
                {
                        if (_dataInseparable.SaldoActual < _dataInseparable.CostoCambio)
                        {
                            // The recharge dialog's button leads to ActivityRecarga. The early
                            // return keeps the service from being called.
                            new DialogGeneralCustomButton(_context, "Lo sentimos, no tienes saldo para realizar esta transacción", "RECARGAR", new Android.Content.Intent(_context, typeof(ActivityRecarga)),true).Show(FragmentManager, "msg_valid1");
                            return;
                        }
                        else
                        {
                            setInseparables();
                        }
                }
                else
                {
                    setInseparables();
                }
            }
            else
            {
                if (TipoAccionInseparable.Actualizar.GetHashCode() == Convert.ToInt32(_dataInseparable.IdTipoAccion))
                {
                    setInseparables();
                }
                else
                {
                    setInseparables();
                }
            }
        }
        /// <summary>
        /// Awaits the controller and maps result.Codigo to a message and a button label.
        /// "UpdatePreferedNumbers02" picks a failure text by line type and resets the row.
        /// "UpdatePreferedNumbers01" picks a success text by action: Actualizar means changed,
        /// anything else means enrolled. Any other non-empty code is reported as insufficient
        /// balance. A null result or an empty code gives a generic failure and resets the row.
        /// Being async void, exceptions from the call are not returned to any caller.
        /// </summary>
        async void setInseparables()
        {
            string msg = string.Empty;
            string textBoton = string.Empty;
            MensajesAppEntity result = null;
            result = await InseparablesController.Instance.setInseparables(_dataInseparable);
            if (result != null && !string.IsNullOrEmpty(result.Codigo))
            {
                // If the line type matches none of the three branches below, msg and textBoton
                // stay empty strings and the result dialog shows them that way.
                if (result.Codigo.Equals("UpdatePreferedNumbers02"))
                {
                    if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.Prepago.GetHashCode())
                    {
                        textBoton = "ACEPTAR";
                        msg = "Lo sentimos, no se pudo realizar el cambio de tu inseparable. Comunícate al *700 para más información.";
                    }
                    else if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.Postpago.GetHashCode())
                    {
                        msg = "Lo sentimos, no se pudo realizar el cambio de tu inseparable. Comunícate al *700 para más información.";
                        textBoton = "ACEPTAR";
                    }
                    else if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.CuentaControl.GetHashCode())
                    {
                        textBoton = "ACEPTAR";
                        msg = "Lo sentimos, no se pudo realizar la inscripción de tu inseparable. Comunícate al *700 para más información.";
                    }
                    _objeto.BotonSave.Enabled = true;
                    _objeto.BotonSave.SetBackgroundResource(Resource.Drawable.bntsalvar2);
                    _objeto.BotonEdit.Enabled = false;
                    _objeto.BotonEdit.SetBackgroundResource(Resource.Drawable.bntEditarGris);
                }
                else if (result.Codigo.Equals("UpdatePreferedNumbers01"))
                {   
                    if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.Prepago.GetHashCode())
                    {
                        textBoton = "ACEPTAR";
                        if (Convert.ToInt32(_dataInseparable.IdTipoAccion) == TipoAccionInseparable.Actualizar.GetHashCode())
                        {
                            msg = "Tu inseparable ha sido cambiado con éxito";
                        }
                        else {
                            msg = "Tus Inseparables han sido inscritos correctamente. Disfruta y habla más con Móviles 4G SELNORIA";
                        }
                    }
                    else if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.Postpago.GetHashCode())
                    {
      
                        textBoton = "ACEPTAR";
                        if (Convert.ToInt32(_dataInseparable.IdTipoAccion) == TipoAccionInseparable.Actualizar.GetHashCode())
                        {
                            msg = "Tu inseparable ha sido cambiado con exito.";
                        }
                        else
                        {
                            msg = "Tus inseparables han sido inscritos correctamente. Disfruta y habla más con Móviles 4G SELNORIA";
                        }
                    }
                    else if (Convert.ToInt32(_dataInseparable.IdTipoLinea) == TiposLinea.CuentaControl.GetHashCode())
                    {  
                        textBoton = "ACEPTAR";
                        if (Convert.ToInt32(_dataInseparable.IdTipoAccion) == TipoAccionInseparable.Actualizar.GetHashCode())
                        {
                            msg = "Tu inseparable ha sido cambiado con éxito";
                        }
                        else
                        {
                            msg = "Tus inseparables han sido inscritos correctamente. Disfruta y habla más con Móviles 4G SELNORIA";
                        }
                    }

                    // Success replaces any intent passed in, so the result button always leads to
                    // the ActivityInseparables screen.
                    _intent = new Intent(_context, typeof(ActivityInseparables));

                }
                else
                {
                    textBoton = "RECARGAR";
                    msg = "Lo sentimos, no tienes saldo para realizar esta transacción";
                    // An intent supplied by the caller takes precedence; the recharge screen is
                    // used only when none was given.
                    if (_intent == null)
                    {
                        _intent = new Intent(_context, typeof(ActivityRecarga));
                    }
                }
            }
            else
            {
                msg = "Lo sentimos, no se pudo realizar el cambio de tu inseparable. Comunícate al *700 para más información.";
                textBoton = "ACEPTAR";
                _objeto.BotonSave.Enabled = true;
                _objeto.BotonSave.SetBackgroundResource(Resource.Drawable.bntsalvar2);
                _objeto.BotonEdit.Enabled = false;
                _objeto.BotonEdit.SetBackgroundResource(Resource.Drawable.bntEditarGris);
            }

            // Every path reaches this point, so exactly one result dialog is shown per call.
            dialog2 = new DialogGeneralCustomButton(_context, msg, textBoton, _intent,true);
            // Shown through the activity's FragmentManager rather than this fragment's, because
            // this dialog was dismissed before the request. The cast throws InvalidCastException
            // if _context is not an ActionBarActivity.
            dialog2.Show(((ActionBarActivity)_context).FragmentManager, "result");
        }


    }

    /// <summary>
    /// Lists the resources of a bundle. Each entry becomes an inflated row showing its name,
    /// quantity with unit, and an icon chosen from Img_Recurso.
    /// </summary>
    public class DialogIncluyeBolsa : DialogFragment
    {
        public List<MiPrepagoBolsasRecursoEntity> recursos;

        public DialogIncluyeBolsa(List<MiPrepagoBolsasRecursoEntity> recursos) {
            // A null list becomes an empty one, so the foreach loop and the Count check below work
            // and lead to the fallback message.
            this.recursos = recursos != null ? recursos : new List<MiPrepagoBolsasRecursoEntity>();

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialogIncluyeBolsa, container, false);
            TextView tvDesc = view.FindViewById<TextView>(Resource.Id.tvIncluyeBolsa);
            LinearLayout linearLayout = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutDialogIncluye);
            foreach (var item in this.recursos)
            {
                // Inflating with a null parent means the row root's XML layout parameters are not
                // applied. AddView then gives the row the LinearLayout's default parameters.
                LinearLayout linearLayoutRecurso = (LinearLayout)inflater.Inflate(Resource.Layout.itemRecursoIncluye, null);
                ImageView imageViewIconRecurso = linearLayoutRecurso.FindViewById<ImageView>(Resource.Id.iconRecursoIncluye);
                TextView tvRecurso = linearLayoutRecurso.FindViewById<TextView>(Resource.Id.textViewNombreRecurso);
                tvRecurso.Text = item.Recurso;
                TextView tvCantidad = linearLayoutRecurso.FindViewById<TextView>(Resource.Id.textViewCantRecurso);
                // Quantity and unit are joined with a space, for example Cantidad 2 and Medida
                // "GB" give "2 GB".
                tvCantidad.Text = item.Cantidad + " " + item.Medida;

                // Matching uses case-sensitive Equals on Img_Recurso, so a null Img_Recurso throws
                // NullReferenceException. Names that are not listed fall back to the same
                // paqueteGB icon as the datos entry.
                if (item.Img_Recurso.Equals("icon_lego_preconf_datos"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteGB));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_facebook"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteFacebook));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_sms"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteSMS));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_youtube"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteYoutube));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_instagram"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteInstagram));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_minutos"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteMinutos));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_whatsapp"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteWhatsapp));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_mail"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteMail));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_spotify"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteSpotify));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_happynigth"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteHappynigth));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_user"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteUser));
                }
                else if (item.Img_Recurso.Equals("icon_lego_preconf_movilidad"))
                {
                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.mi_prepago_bolsas_movilidad));
                }
                else {

                    imageViewIconRecurso.SetImageDrawable(this.Resources.GetDrawable(Resource.Drawable.paqueteGB));
                }
                linearLayout.AddView(linearLayoutRecurso);
                
            }

            // Checked after the loop. With at least one resource, tvDesc keeps the text from the
            // layout; only an empty list replaces it.
            if (recursos.Count == 0)
            {
                tvDesc.Text = "En estos momentos no podemos mostrarte " +
                    "los recursos de la bolsa, intenta más tarde";
            }

            return view;
        }
    }


    /// <summary>
    /// Support-library variant of DialogoPreguntame. It accepts any Context instead of requiring an
    /// ActionBarActivity, but its click flow is the same.
    /// </summary>
    public class DialogoPreguntameV4 : Android.Support.V4.App.DialogFragment
    {
        Context _context;
        AssetManager assets;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        public DialogoPreguntameV4(Context context) {
            _context = context;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            // Uses the support DialogFragment's StyleNoTitle constant because this class derives
            // from the support base class.
            SetStyle(Android.Support.V4.App.DialogFragment.StyleNoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            assets = _context.Assets;
            base.OnCreate(savedInstanceState);

        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // The message text is never set here, so the text from the dialog1button layout is
            // shown.
            var view = inflater.Inflate(Resource.Layout.dialog1button, container, false);
            var btnPreguntame = view.FindViewById<Button>(Resource.Id.btn_preguntame_acteptar);
            TextView msgPreguntame = view.FindViewById<TextView>(Resource.Id.lblMensajeAlgoSaliomalEncuesta);
            msgPreguntame.SetTypeface(fontLight, fontLight.Style);
            btnPreguntame.SetTypeface(fontSemibold, fontSemibold.Style);
            btnPreguntame.Click += new EventHandler(button_Click);
            return view;

        }
        /// <summary>
        /// Dismisses first so the dialog is closed while the URL is fetched, then passes the
        /// returned URL unchanged to NativeBrowser with the stored context.
        /// </summary>
        async void button_Click(object sender, EventArgs e)
        {
            Dialog.Dismiss();
            String url = await PreguntameController.Instance.getUrlPreguntame();
            NativeBrowser nativeBrowser = new NativeBrowser();
            nativeBrowser.openNativeBrowser(_context, url);
            
        }
       
    }
    /// <summary>
    /// Message dialog whose text and button label are supplied by the caller. Exactly one of
    /// _context and _context2 is set, depending on which constructor ran. Show, Dismiss and
    /// IsVisible act on Dialog, which is null until the fragment has created its dialog, so calling
    /// them earlier throws.
    /// </summary>
    public class DialogosLogin :  DialogFragment
    {
        Android.Support.V7.App.ActionBarActivity _context;
        Android.App.Activity _context2;
        AssetManager assets;
        String _mensaje;
        String _labelBoton;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        /// <summary>
        /// ActionBarActivity derives from Activity, so an ActionBarActivity argument selects this
        /// constructor as the more specific overload.
        /// </summary>
        public DialogosLogin(Android.Support.V7.App.ActionBarActivity context, String mensaje, String labelBoton) {
            _context = context;
            _mensaje = mensaje;
            _labelBoton = labelBoton;
        }
        public DialogosLogin(Android.App.Activity context, String mensaje, String labelBoton)
        {
            _context2 = context;
            _mensaje = mensaje;
            _labelBoton = labelBoton;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            this.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            // Whichever context field was set supplies the assets.
            assets = (_context ?? _context2).Assets;
            base.OnCreate(savedInstanceState);

        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.dialog1button, container, false);
            var btnOk = view.FindViewById<Button>(Resource.Id.btn_preguntame_acteptar);
            TextView msgAvisoSino = view.FindViewById<TextView>(Resource.Id.lblMensajeAlgoSaliomalEncuesta);
            msgAvisoSino.SetTypeface(fontLight, fontLight.Style);
            btnOk.SetTypeface(fontSemibold, fontSemibold.Style);
            msgAvisoSino.Text = _mensaje;
            btnOk.Text = _labelBoton;
            btnOk.Click += new EventHandler(button_Click);
            return view;

        }
        async void button_Click(object sender, EventArgs e)
        {   
            
             Dialog.Dismiss();
           
        }

        /// <summary>
        /// Parameterless overload that re-shows the already created Dialog. It does not add the
        /// fragment through a FragmentManager the way the inherited Show overloads do.
        /// </summary>
        public void Show() {
            Dialog.Show();
        }

        /// <summary>
        /// Hides the inherited Dismiss when called through a DialogosLogin reference. It cancels
        /// only a dialog that is showing, so a second call does nothing.
        /// </summary>
        public void Dismiss() {
           
            if (Dialog.IsShowing)
            {
                Dialog.Cancel();
            }
        }

        /// <summary>
        /// Reports whether the underlying Dialog is currently showing, not whether the fragment is
        /// visible.
        /// </summary>
        public bool IsVisible() {
            return Dialog.IsShowing;
        }
    }

    /// <summary>
    /// Same behavior as DialogoPreguntameV4, but built on the framework DialogFragment and
    /// requiring an ActionBarActivity as its context.
    /// </summary>
    class DialogoPreguntame : DialogFragment
    {
        Android.Support.V7.App.ActionBarActivity _context;
        AssetManager assets;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        public DialogoPreguntame(Android.Support.V7.App.ActionBarActivity context) {
            _context = context;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            this.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            assets = _context.Assets;
            base.OnCreate(savedInstanceState);

        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {

            var view = inflater.Inflate(Resource.Layout.dialog1button, container, false);
            var btnPreguntame = view.FindViewById<Button>(Resource.Id.btn_preguntame_acteptar);
            TextView msgPreguntame = view.FindViewById<TextView>(Resource.Id.lblMensajeAlgoSaliomalEncuesta);
            msgPreguntame.SetTypeface(fontLight, fontLight.Style);
            btnPreguntame.SetTypeface(fontSemibold, fontSemibold.Style);
            btnPreguntame.Click += new EventHandler(button_Click);
            return view;

        }
        async void button_Click(object sender, EventArgs e)
        {
            Dialog.Dismiss();
            // The URL comes from the controller after the dialog has already been dismissed, and
            // it is opened with the stored activity.
            string url = await PreguntameController.Instance.getUrlPreguntame();
            NativeBrowser nativeBrowser = new NativeBrowser();
            nativeBrowser.openNativeBrowser(_context, url);

        }

    }

    /// <summary>
    /// One-button dialog using the dialogResetPass layout, with message and button text supplied by
    /// the caller. Pressing the button closes it and, when an intent was given, starts that
    /// activity from this fragment.
    /// </summary>
    public class DialogRestablecerPass : DialogFragment
    {
        Context _context;
        AssetManager assets;
        String _textMensaje;
        String _textButton;
        Intent _intent;

        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        public DialogRestablecerPass(Context context, string textMensaje, string textButton, Intent action)
        {
            _context = context;
            _textMensaje = textMensaje;
            _textButton = textButton;
            _intent = action;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            this.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            // Same order as the other dialogs: style first, then assets, then base.OnCreate.
            assets = _context.Assets;
            base.OnCreate(savedInstanceState);

        }
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.dialogResetPass, container, false);
            var btnOk = view.FindViewById<Button>(Resource.Id.btnrestablecercontrasena);
            TextView msgRestablecerPass = view.FindViewById<TextView>(Resource.Id.lblMensajeRestablecerPass);
            msgRestablecerPass.SetTypeface(fontLight, fontLight.Style);
            btnOk.SetTypeface(fontSemibold, fontSemibold.Style);
            msgRestablecerPass.Text = _textMensaje;
            btnOk.Text = _textButton;
            btnOk.Click += new EventHandler(button_Click);
            return view;

        }
        async void button_Click(object sender, EventArgs e)
        {
            // Closes the dialog first. A null intent means the button only closes it.
            Dialog.Dismiss();
            if (_intent != null)
            {
                this.StartActivity(_intent);
            }
        }
    }
}
