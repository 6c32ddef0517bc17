/*
 * Confirms the purchase of an inseparables bag. On Accept it closes itself and branches on the
 * line type. Prepaid lines go through a local balance check and then an asynchronous purchase
 * through BolsasController, whose response code selects the message shown. Other line types only
 * get a placeholder message. Cancel closes the dialog and, when an Intent was given, opens it. The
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
using PrivoTec.Entity;
using System;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Manager;
using Android.Support.V7.App;

namespace PrivoTec.Fragments
{
    public class DialogConfirmarBolsasInseparables : DialogFragment
    {
        /*===============================
            * PARAMETROS LOCALES
            *===============================*/
        private Context _context;
        private AssetManager assets;
        private Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        private Typeface fontLight = CustomTypeFace.SourceSansProLight;
        /// <summary>
        /// Numeric line type. It is compared with the Prepago enum value to choose the purchase
        /// path.
        /// </summary>
        private int _idTipoLinea;
        private string _textMensaje;
        private Intent _intent;
        private string _linea;
        private TextView labelMsgBold;
        private TextView labelMsgNormal;
        private ComprarBolsaEntity objBolsa;
        /// <summary>
        /// Balance and transaction cost are plain ints used only by validarSaldoSuficiente.
        /// </summary>
        private int _saldoactual;
        private int _costoTransaccion;
        /// <summary>
        /// Loading indicator for the purchase call. It is separate from the fragment's own Dialog
        /// property.
        /// </summary>
        private DialogCargando dialog;

        /// <summary>
        ///     Instancia un objeto de la clase DialogConfirmarBolsasInseparables 
        /// </summary>
        /// <param name="context">contexto de activity</param>
        /// <param name="textMensaje">Texto de el mensaje a mostrar</param>
        /// <param name="action">Intent para ir a otra activity</param>
        public DialogConfirmarBolsasInseparables(Context context, string textMensaje, Intent action, string linea, int idTipoLinea, int saldoActual, int costoTransaccion, ComprarBolsaEntity bolsa)
        {
            this._context = context;
            this._textMensaje = textMensaje;
            this._intent = action;
            this._linea = linea;
            this._idTipoLinea = idTipoLinea;
            this.objBolsa = bolsa;
            this._saldoactual = saldoActual;
            _costoTransaccion = costoTransaccion;
            dialog = new DialogCargando(context);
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
            labelMsgBold = view.FindViewById<TextView>(Resource.Id.txt_msgNegrita);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.txt_msgNoNegrita);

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

        private async void btnComprar_Click(object sender, System.EventArgs e)
        {
            // The confirmation closes before any branching. The balance and result dialogs are
            // opened afterwards.
            Dialog.Dismiss();
            if(_idTipoLinea == Entity.Enumeradores.TiposLinea.Prepago.GetHashCode())
            {
                if (validarSaldoSuficiente())
                {
                    // ComprarBolsaPrepago is async void and is not awaited. This handler returns
                    // at once while the purchase continues on its own.
                    ComprarBolsaPrepago();
                }
            }
            else
            {
                // Non-prepaid lines make no request and only show a placeholder message.
                ComprarBolsaCuentaControlyPospago();
            }
        }

        private async void btnCerrar_Click(object sender, System.EventArgs e)
        {
            Dialog.Dismiss();
            // A null Intent means Cancel just closes the dialog.
            if(_intent != null)
            {
                this.StartActivity(_intent);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            try
            {
                // Any exception from dismissing a dialog that is already closed or detached is
                // swallowed, so destruction always completes.
                if (Dialog != null)
                {
                    Dialog.Dismiss();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Ejecuta la compra de la bolsa para una línea prepago
        /// </summary>
        async void ComprarBolsaPrepago()
        {
            MensajesAppEntity response = null;
            ActionBarActivity contex = (ActionBarActivity)_context;
            // The loading indicator stays up for the whole awaited request and is dismissed before
            // the response is examined.
            dialog.Show();
            response = await BolsasController.Instance.comprarBolsa(objBolsa);
            dialog.Dismiss();
            if(response != null)
            {
                // BuyBag01 is the success code. Its message has no follow-up Intent.
                if (response.Codigo == "BuyBag01")
                {
                    new DialogGeneralCustomButton(_context, "Tu activación ha sido exitosa, ahora puedes ingresar tus inseparables", "CONTINUAR",
                        null, true).Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else if(response.Codigo == "BuyBag02")
                {
                    // When the caller passed no Intent, a recharge screen Intent is created here.
                    // It is stored in the field, so Cancel would use it afterwards.
                    if(_intent == null)
                    {
                        _intent = new Intent(contex, typeof(ActivityRecarga));
                    }
                    new DialogGeneralCustomButton(_context, "Lo sentimos, no tienes saldo para realizar esta transacción", "RECARGAR",
                        _intent, true).Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else
                {
                    // Unknown codes and a null response get the same failure text.
                    new DialogGeneralCustomButton(_context, "Tu compra no se pudo realizar. Comunícate al *700 para más información", "ACEPTAR",
                        null, true).Show(contex.FragmentManager, "dialog_bolsas2");
                }
            }
            else
            {
                new DialogGeneralCustomButton(_context, "Tu compra no se pudo realizar. Comunícate al *700 para más información", "ACEPTAR",
                        null, true).Show(contex.FragmentManager, "dialog_bolsas2");
            }
        }

        /// <summary>
        /// Muestra el mensaje para las líneas cuenta control y pospago
        /// </summary>
        void ComprarBolsaCuentaControlyPospago()
        {
            ActionBarActivity contex = (ActionBarActivity)_context;
            new DialogGeneralCustomButton(_context, "** Pendiente por REALIZAR **", "CERRAR", null, true).Show(contex.FragmentManager, "dialog_bolsas2");
        }

        /// <summary>
        /// Valida si el saldo de la cuenta es menor al costo del paquete inseparable a comprar
        /// </summary>
        private bool validarSaldoSuficiente()
        {
            ActionBarActivity contex = (ActionBarActivity)_context;
            // Example: a balance of 2000 and a cost of 5000 show the recharge message and return
            // false, so no purchase is made. Equal values pass.
            if (_saldoactual < _costoTransaccion)
            {
                // The message is shown through this fragment's own FragmentManager, after
                // btnComprar_Click has already dismissed the confirmation.
                new DialogGeneralCustomButton(contex, "Lo sentimos, no tienes saldo para realizar esta transacción", "RECARGAR", new Intent(contex, typeof(ActivityRecarga)),
                   true).Show(base.FragmentManager, "msg_valid1");
                return false;
            }
            return true;
        }
    }
}
