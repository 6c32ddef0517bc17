/*
 * Shows the first purchase prompt for a bundle, with Comprar and Cerrar buttons. Comprar sends
 * prepaid or Cuenta Control DATOS bundles that have a combo id to DialogBolsaAgrandaCombo, passing
 * the same bundle and balance along. Every other bundle is bought directly through ComprarBolsa. A
 * direct purchase shows the DialogCargando spinner and awaits the postpaid or prepaid controller
 * call based on the line type. It then hands the result to mensajeResultadoCompra, which opens the
 * matching DialogBolsas2 report. The context must be an ActionBarActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using PrivoTec.Manager;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Utils;
using System;

namespace PrivoTec.Fragments
{
    public class DialogBolsas : DialogFragment
    {
        Context _context;
        AssetManager assets;
        string _textMsgNegrita;
        string _textMensaje;
        Intent _intent;
        string _linea;
        int _saldoactual;
        int _costoTransaccion;
        TabsBolsas _tab_bolsa;
        TipoBolsa _IdtipoBolsa;
        ComprarBolsaEntity objBolsa;
        TextView labelMsgBold;
        TextView labelMsgNormal;
        DialogCargando dialog;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        public DialogBolsas(Context context, string textMsgNegrita, string textMensaje, Intent action, string linea, TabsBolsas tab_bolsa, TipoBolsa idTipoBolsa, ComprarBolsaEntity bolsa, int saldoactual )
        {
            this._context = context;
            this._textMsgNegrita = textMsgNegrita;
            this._textMensaje = textMensaje;
            this._intent = action;
            this._linea = linea;
            this._tab_bolsa = tab_bolsa;
            this._IdtipoBolsa = idTipoBolsa;
            this.objBolsa = bolsa;
            this._saldoactual = saldoactual;

            try
            {
                // This parse removes "$", spaces, dots and commas, so "$ 1.500" becomes 1500. If
                // parsing fails, the error is written to the console and _costoTransaccion stays
                // 0, so validarSaldoSuficiente then accepts any balance of zero or more.
                this._costoTransaccion = Convert.ToInt32(objBolsa.ValorBolsa.Replace("$", "").Replace(" ", "").Replace(".", "").Replace(",", ""));
            }
            catch (Exception ex)
            {
                Console.WriteLine("DialogBolsas(): Error al convertir el valor de la bolsa {0}", ex.ToString());
            }

            dialog = new DialogCargando(context);

        }

        /// <summary>
        /// The platform recreates the shown dialog through this constructor when it restores the
        /// activity; the bundle to buy is not kept, so OnCreate closes the restored dialog.
        /// </summary>
        public DialogBolsas()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            // On a restore, base.OnCreate still runs to satisfy the fragment lifecycle.
            // ShowsDialog is turned off so no window is built, and the fragment removes itself.
            if (savedInstanceState != null)
            {
                base.OnCreate(savedInstanceState);
                this.ShowsDialog = false;
                this.Dismiss();
                return;
            }
            // This line is reached only on a fresh creation. After a restore, _context is null
            // because the parameterless constructor sets nothing, so the early return has to come
            // first.
            this.assets = this._context.Assets;
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates the layout, applies the semibold and light fonts, fills both labels from the
        /// constructor texts, and wires Comprar and Cerrar.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_dialog_bolsas, container, false);

            Button btnComprar = view.FindViewById<Button>(Resource.Id.btncomprar_popup);
            Button btnCerrar = view.FindViewById<Button>(Resource.Id.btncerrar_popup);
            labelMsgBold = view.FindViewById<TextView>(Resource.Id.txtmsg_negrita);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.txtmensaje);

            labelMsgBold.SetTypeface(fontSemibold, fontSemibold.Style);
            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);

            btnComprar.SetTypeface(fontSemibold, fontSemibold.Style);
            btnCerrar.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgBold.Text = this._textMsgNegrita;
            labelMsgNormal.Text = this._textMensaje;

            btnComprar.Click += btnComprar_Click;
            btnCerrar.Click += btnCerrar_Click;

            return view;
        }

        /// <summary>
        /// Closes the prompt before branching, so the combo offer or the spinner appears without
        /// this dialog behind it.
        /// </summary>
        async void btnComprar_Click(object sender, EventArgs e)
        {
            this.Dialog.Dismiss();
            ActionBarActivity contex = (ActionBarActivity)_context;


            if (this._IdtipoBolsa == TipoBolsa.DATOS)
            {

                // An empty or null IdBolsaAgrandaCombo means there is no combo to offer, and the
                // bundle is bought directly.
                if (!string.IsNullOrEmpty(objBolsa.IdBolsaAgrandaCombo))
                {
                    // IdTipoLinea is parsed to int and compared with the enum values. A
                    // non-numeric value throws here, while a postpaid line falls through to a
                    // direct purchase.
                    if (Convert.ToInt32(objBolsa.IdTipoLinea) == TiposLinea.Prepago.GetHashCode() ||
                            Convert.ToInt32(objBolsa.IdTipoLinea) == TiposLinea.CuentaControl.GetHashCode())
                    {
                        // This local variable shadows the spinner field. A null Intent is passed,
                        // and _linea, _tab_bolsa, objBolsa and _saldoactual move to the combo
                        // dialog.
                        DialogBolsaAgrandaCombo dialog = new DialogBolsaAgrandaCombo(contex, "Agranda tu combo", objBolsa.MensajeAgrandaCombo, null, _linea, _tab_bolsa, _IdtipoBolsa, this.objBolsa, this._saldoactual);
                        dialog.Show(contex.FragmentManager, "dialog_agrandar");
                    }
                    else
                    {
                        this.ComprarBolsa();
                    }
                }
                else
                {
                    this.ComprarBolsa();

                }
            }
            else
            {
                this.ComprarBolsa();
            }
        }

        /// <summary>
        /// Closes the prompt and then starts the caller's Intent, if one was given.
        /// </summary>
        async void btnCerrar_Click(object sender, EventArgs e)
        {
            this.Dialog.Dismiss();

            if (this._intent != null)
                this.StartActivity(_intent);

        }

        /// <summary>
        /// Dismisses the dialog window during destruction. Any exception from that call is
        /// swallowed, so OnDestroy always completes.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            try
            {
                if (this.Dialog != null)
                    this.Dialog.Dismiss();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows the spinner, awaits the purchase for the line type, hides the spinner, and lets
        /// mensajeResultadoCompra pick the report. Both branches dismiss the spinner before
        /// reporting.
        /// </summary>
        async void ComprarBolsa()
        {
            MensajesAppEntity result = null;
            ActionBarActivity contex = (ActionBarActivity)_context;
            DialogBolsas2 dialog2 = null;
            dialog.Show();
            // The line type is checked as text against the Postpago enum's numeric value, for
            // example "2" for a value of 2.
            if (objBolsa.IdTipoLinea.Equals(TiposLinea.Postpago.GetHashCode().ToString()))
            {
                LoginEntityLocalDB loginEntity = LoginController.Instance.getLoginLocalDB();

                // Without a stored login no request is made, and the null result leads to the
                // generic failure report.
                if (loginEntity != null)
                {
                    result = await BolsasController.Instance.comprarBolsaPospago(new ComprarBolsaEntity { Usuario = loginEntity.Usuario, Linea = _linea.Replace("-", string.Empty), IdBolsa = objBolsa.IdBolsa, ProdItemId = objBolsa.ProdItemId, PortId = objBolsa.PortId, IdTipoLinea = objBolsa.IdTipoLinea });
                }

                dialog.Dismiss();
                this.mensajeResultadoCompra(result, dialog2, contex);
            }
            else
            {
                // The prepaid request removes hyphens from the line and "$" and "." from the
                // price, so "$2.000" becomes "2000". Unlike the constructor's parse, it keeps
                // spaces and commas.
                result = await BolsasController.Instance.comprarBolsa(new ComprarBolsaEntity { Linea = _linea.Replace("-", string.Empty), IdBolsa = objBolsa.IdBolsa, ValorBolsa = objBolsa.ValorBolsa.Replace("$", string.Empty).Replace(".", string.Empty), IdTipoLinea = objBolsa.IdTipoLinea });

                dialog.Dismiss();
                this.mensajeResultadoCompra(result, dialog2, contex);
            }
        }

        /// <summary>
        /// Mensaje de resultados de la compra
        /// </summary>
        /// <param name="result"></param>
        /// <param name="dialog2"></param>
        /// <param name="contex"></param>
        private void mensajeResultadoCompra(MensajesAppEntity result, DialogBolsas2 dialog2, ActionBarActivity contex)
        {
            // Result code to report mapping: BuyBag01 saves an inbox message and reports success,
            // and BuyBag03 reports success with no body. Both reload the bundles screen on close.
            // BuyBag02 reports insufficient balance, while any other code or a null result reports
            // a generic failure. Neither of these reloads the screen.
            if (result != null)
            {
                if (result.Codigo.Equals("BuyBag01"))
                {
                    //Guardar Mensaje 
                    MensajesController.Instance.saveMensaje(_context, new MensajeEntity()
                    {
                        Id = -1,
                        Linea = _linea.Replace("-", string.Empty),
                        Title = string.Empty,
                        ShortMessage = "¡Ya tienes la Bolsa!",
                        LongMessage = "Descontamos " + objBolsa.ValorBolsa + " de tu saldo.",
                        Read = false,
                        Received = System.DateTime.Now.Day.ToString("00") + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Year.ToString("0000")
                    });

                    // The message text embeds ValorBolsa as received, with its "$" and dots kept.
                    dialog2 = new DialogBolsas2(_context, "¡Ya tienes la Bolsa!", "Descontamos " + objBolsa.ValorBolsa + " de tu saldo.", this,
                    _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, true);

                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");

                }
                else
                {
                    if (result.Codigo.Equals("BuyBag02"))
                    {
                        dialog2 = new DialogBolsas2(_context, "¡Oops!", "No tienes saldo suficiente para comprar esta bolsa.", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, false);
                        dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                    }
                    else
                    {
                        if (result.Codigo.Equals("BuyBag03"))
                        {
                            dialog2 = new DialogBolsas2(_context, "Has comprado con éxito tu Bolsa,", "", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, true);
                            dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                        }
                        else
                        {
                            dialog2 = new DialogBolsas2(_context, "¡Oops!", "No se pudo realizar la compra.", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, false);
                            dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                        }
                    }
                }
            }
            else
            {
                dialog2 = new DialogBolsas2(_context, "¡Oops!", "No se pudo realizar la compra.", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, false);
                dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
            }
        }


        /// <summary>
        /// Compares the balance with the parsed cost. When the balance is lower, it shows a dialog
        /// whose RECARGAR button opens ActivityRecarga and returns false. For example, 800 against
        /// 1000 returns false, and 1000 against 1000 returns true.
        /// </summary>
        private bool validarSaldoSuficiente()
        {
            ActionBarActivity contex = (ActionBarActivity)_context;
            
                if (this._saldoactual < this._costoTransaccion)
                {
                    new DialogGeneralCustomButton(contex, "Lo sentimos, no tienes saldo para realizar esta transacción", "RECARGAR", new Intent(contex, typeof(ActivityRecarga)), true)
                    .Show(this.FragmentManager, "msg_valid1");
                    return false;
                }
            
            return true;
        }
        
    }
}
