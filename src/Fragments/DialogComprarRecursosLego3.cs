/*
 * Confirms the purchase of a custom set of bag resources and submits it. The constructor turns the
 * formatted price and balance strings into decimals and picks a fallback screen from the line
 * type. The Accept handler blocks the purchase when the price exceeds the balance. Otherwise it
 * posts the screen name, price, dash-free line number, resource list and validity to
 * ArmaTuPlanController, then maps the response code to a success, failure or recharge dialog. The
 * Context must be an ActionBarActivity.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;
using PrivoTec.Utils;
using System.Collections.Generic;
using PrivoTec.Entity;
using PrivoTec.Manager;
using PrivoTec.ConstantsConfiguration;
using System;
using Android.Support.V7.App;

namespace PrivoTec.Fragments
{
    public class DialogComprarRecursosLego3 : DialogFragment
    {
        /*===============================
            * PARAMETROS LOCALES
            *===============================*/
        private Context _context;
        private AssetManager assets;
        private Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        private Typeface fontLight = CustomTypeFace.SourceSansProLight;
        private string _textMensaje;
        private Intent _intent;
        private Intent _intentBuyFail;
        /// <summary>
        /// "LineaDetalle", "ArmaTuPlan"
        /// </summary>
        private string _pantalla;
        /// <summary>
        /// Purchase price parsed in the constructor. It is compared with _valSaldoActual and sent
        /// to the server as a string.
        /// </summary>
        private decimal _valLego;
        private decimal _valSaldoActual;
        private string _linea;
        private List<ItemBolsaLegoEntity> _listRecursos;
        /// <summary>
        /// This field is never assigned in this class.
        /// </summary>
        private ItemBolsaLegoEntity _listRecursosLego1;
        /// <summary>
        /// Scratch string reused by both parses. It is reset to "$0" before each one, so a missing
        /// input parses as 0.
        /// </summary>
        private string _aux;
        private string _vigencia;
        DialogCargando dialog;

        /// <summary>
        ///     Instancia un objeto de la clase DialogComprarRecursosLego3 
        /// </summary>
        /// <param name="context">contexto de activity</param>
        /// <param name="textMensaje">Texto de el mensaje a mostrar</param>
        /// <param name="pantalla">Pantalla desde donde se llama el dialogo ("LineaDetalle", "ArmaTuPlan")</param>
        /// <param name="intent">Intent para ir a otra activity, en caso de ser LineaDetalle</param>
        /// <param name="valLego">Valor total para comprar las bolsas Lego</param>
        public DialogComprarRecursosLego3(Context context, string textMensaje, string pantalla, string valLego, string valSaldoActual, MisLineasEntity linea, List<ItemBolsaLegoEntity> listRecursos, string Vigencia, Intent intent)
        {
            this._context = context;
            this._textMensaje = textMensaje;
            this._pantalla = pantalla;
            this._vigencia = Vigencia;
            dialog = new DialogCargando(context);
            // When valLego is exactly empty, both amounts stay 0. The balance check then passes (0
            // > 0 is false) and the request goes ahead with price 0.
            if (valLego != string.Empty)
            {
                _aux = "$0";
                // Inputs of one or two characters, such as "$5", only lose the dollar sign. This
                // gives 5.
                if (!string.IsNullOrEmpty(valLego) && valLego.Length <= 2)
                {
                    _aux = valLego.Replace("$", string.Empty);
                }
                else if (!string.IsNullOrEmpty(valLego) && valLego.Length > 2)
                {
                    // Longer inputs also lose thousands and decimal separators. For example,
                    // "$15.000" becomes "15000", and "$15.000,50" becomes "1500050".
                    _aux = valLego.Replace("$", string.Empty).Replace(",", string.Empty).Replace(".", string.Empty);
                }
                _valLego = Convert.ToDecimal(_aux.Replace("$", string.Empty));

                _aux = "$0";
                // The balance is parsed the same way as the price. A null or empty valSaldoActual
                // keeps "$0", which parses as 0.
                if (!string.IsNullOrEmpty(valSaldoActual) && valSaldoActual.Length <= 2)
                {
                    _aux = valSaldoActual.Replace("$", string.Empty);
                }
                else if (!string.IsNullOrEmpty(valSaldoActual) && valSaldoActual.Length > 2)
                {
                    _aux = valSaldoActual.Replace("$", string.Empty).Replace(",", string.Empty).Replace(".", string.Empty);
                }
                _valSaldoActual = Convert.ToDecimal(_aux.Replace("$", string.Empty));
            }
            // IdTipoLinea is converted to an int and compared with the Prepago member's
            // GetHashCode, which for an int-backed enum equals its numeric value. Prepaid lines
            // fall back to ActivityMiPrepago on failure; all other lines fall back to
            // ActivityMiPlan.
            if(Convert.ToInt32(linea.IdTipoLinea) == Entity.Enumeradores.TiposLinea.Prepago.GetHashCode())
            {
                _intentBuyFail = new Intent(_context, typeof(ActivityMiPrepago));
            }
            else
            {
                _intentBuyFail = new Intent(_context, typeof(ActivityMiPlan));
            }
            // Dashes are stripped from the number before it is sent. For example, "12-34" becomes
            // "1234".
            _linea = linea.Numero.Replace("-", string.Empty);
            _listRecursos = listRecursos;
            _intent = intent;
        }

        /// <summary>
        ///     Pone el estilo del Dialog
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            SetStyle(DialogFragmentStyle.NoTitle, Resource.Style.Theme_Dialog);
            assets = _context.Assets;
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        ///     Asigna la vista y configura los compontentes
        /// </summary>
        /// <param name="inflater">Infla los elementos del view</param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.DialogConfirmarBolsasCompartidas, container, false);
            Button btnComprar = view.FindViewById<Button>(Resource.Id.btnComprar);
            Button btnCancelar = view.FindViewById<Button>(Resource.Id.btnCancelar);
            TextView labelMsgBold = view.FindViewById<TextView>(Resource.Id.txt_msgNegrita);
            TextView labelMsgNormal = view.FindViewById<TextView>(Resource.Id.txt_msgNoNegrita);

            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);

            btnComprar.SetTypeface(fontSemibold, fontSemibold.Style);
            btnCancelar.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgBold.Visibility = ViewStates.Gone;

            labelMsgNormal.Text = _textMensaje;
            labelMsgNormal.SetPadding(30, 30, 30, 0);
            btnCancelar.Text = "CANCELAR";
            btnComprar.Text = "ACEPTAR";

            btnComprar.Click += btnComprar_Click;
            btnCancelar.Click += btnCerrar_Click;

            return view;
        }

        /// <summary>
        /// BTN aceptar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnComprar_Click(object sender, System.EventArgs e)
        {
            ActionBarActivity contex = (ActionBarActivity)_context;
            // Example: a price of 20000 against a balance of 15000 opens the recharge prompt and
            // sends no request.
            if (_valLego > _valSaldoActual)
            {
                new DialogGeneralTwoButons(_context, _context.GetString(PrivoTec.Resource.String.text_message_sin_saldo), "RECARGAR", "CANCELAR", new Intent(_context, typeof(ActivityRecarga))).
                    Show(base.FragmentManager, "msg_valid");
                // The recharge prompt is shown first and then this confirmation is closed, and the
                // early return skips the request.
                Dialog.Dismiss();
                return;
            }
            dialog.Show();
            // The loading indicator covers only the awaited server call.
            MensajesAppEntity response = await ArmaTuPlanController.Instance.PostComprarBolsa(_pantalla, _valLego.ToString(), _linea, _listRecursos,  _vigencia);
            dialog.Dismiss();
            if (response != null && !string.IsNullOrEmpty(response.Codigo))
            {
                // BuyCustomBag01 is the only success code. It leads to the Intent passed by the
                // caller.
                if (response.Codigo == "BuyCustomBag01")
                {
                    new DialogGeneralCustomButton(_context, ConstantsConfigurationList.CompraExitosaLego32, "ACEPTAR", _intent, true).
                        Show(((ActionBarActivity)_context).FragmentManager, "msg_valid");
                }
                else if (response.Codigo == "BuyCustomBag02")
                {
                    new DialogGeneralCustomButton(_context, ConstantsConfigurationList.CompraFallida, "ACEPTAR", _intentBuyFail, true).
                        Show(((ActionBarActivity)_context).FragmentManager, "msg_valid");
                }
                else if (response.Codigo == "BuyCustomBag03")
                {
                    // BuyCustomBag03 shows the same recharge prompt as the local balance check.
                    new DialogGeneralTwoButons(_context, _context.GetString(PrivoTec.Resource.String.text_message_sin_saldo), "RECARGAR", "CANCELAR", new Intent(_context, typeof(ActivityRecarga))).
                        Show(contex.FragmentManager, "msg_valid");
                }
                else
                {
                    // Unknown codes, and a null or empty response below, are treated like
                    // BuyCustomBag02: a failure message leading to the line-type screen.
                    new DialogGeneralCustomButton(_context, ConstantsConfigurationList.CompraFallida, "ACEPTAR", _intentBuyFail, true).
                        Show(((ActionBarActivity)_context).FragmentManager, "msg_valid");
                }
            }
            else
            {
                new DialogGeneralCustomButton(_context, ConstantsConfigurationList.CompraFallida, "ACEPTAR", _intentBuyFail, true).
                    Show(((ActionBarActivity)_context).FragmentManager, "msg_valid");
            }
            // Runs after every server outcome, so the confirmation never stays open once a result
            // dialog is up.
            Dialog.Dismiss();
        }

        private async void btnCerrar_Click(object sender, System.EventArgs e)
        {
            // Cancel only closes the dialog; no request or navigation happens.
            Dialog.Dismiss();
        }
    }
}
