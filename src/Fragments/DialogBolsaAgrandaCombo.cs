/*
 * Offers to upgrade a data bundle purchase to a larger combo before buying. The Yes button buys
 * the combo bundle with its own id and price, and the No button buys the bundle the user first
 * chose. Both buttons close this dialog and show the blocking DialogCargando spinner while the
 * awaited BolsasController call runs. The result code then picks the text of a DialogBolsas2
 * report, which on success reopens the bundles screen. The context passed in must be an
 * ActionBarActivity, because both purchase methods cast it to reach its FragmentManager. A
 * BuyBag01 result also stores an inbox message through MensajesController before the report opens.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using static PrivoTec.Entity.Enumeradores;
using Java.Lang;
using PrivoTec.Utils;
using PrivoTec.Fragments;
using PrivoTec.Manager;

namespace PrivoTec.Fragments
{
    public class DialogBolsaAgrandaCombo : DialogFragment
    {
        Android.Content.Context _context;
        AssetManager assets;
        string _textMsgNegrita;
        string _textMensaje;
        Intent _intent;
        string _linea;
        /// <summary>
        /// _saldoactual and _costoTransaccion are read only by validarSaldoSuficiente, which
        /// compares balance against cost.
        /// </summary>
        int _saldoactual;
        int _costoTransaccion;
        TabsBolsas _tab_bolsa;
        TipoBolsa _IdTipoBolsa;
        /// <summary>
        /// Holds the fields for both choices: Yes reads IdBolsaAgrandaCombo and
        /// PrecioBolsaAgrandaTuCombo, while No reads IdBolsa, ValorBolsa, ProdItemId and PortId.
        /// </summary>
        ComprarBolsaEntity objBolsa;
        TextView labelMsgBold;
        TextView labelMsgNormal;
        /// <summary>
        /// The spinner is built here, with the constructor's context, so it exists before either
        /// button can be pressed.
        /// </summary>
        DialogCargando dialog;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        public DialogBolsaAgrandaCombo(Context context, string textMsgNegrita, string textMensaje, Intent action, string linea, TabsBolsas tab_bolsa, TipoBolsa idTipoBolsa, ComprarBolsaEntity bolsa, int saldoActual)
        {
            this._context = context;
            this._textMsgNegrita = textMsgNegrita;
            this._textMensaje = textMensaje;
            this._intent = action;
            this._linea = linea;
            this._tab_bolsa = tab_bolsa;
            this._IdTipoBolsa = idTipoBolsa;
            this.objBolsa = bolsa;
            this._saldoactual = saldoActual;
            // Only "$" and "." are removed before parsing, so "$1.500" becomes "1500" and then
            // 1500. A price that still holds spaces, commas or letters makes Convert.ToInt32 throw
            // out of the constructor.
            this._costoTransaccion = Convert.ToInt32(bolsa.ValorBolsa.Replace("$", string.Empty).Replace(".", string.Empty));

            dialog = new DialogCargando(context);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // NoTitle drops the dialog title bar.
            base.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            this.assets = this._context.Assets;
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates the layout, gives the title the semibold font and the body the light font,
        /// fills both from the constructor texts, and wires the Yes and No buttons.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_dialog_bolsa_agranda_combo, container, false);

            Button btnSi = view.FindViewById<Button>(Resource.Id.btnsi_agrandar);
            Button btnNo = view.FindViewById<Button>(Resource.Id.btnno_agrandar);
            labelMsgBold = view.FindViewById<TextView>(Resource.Id.txtmsg_negrita);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.txtmensaje);

            labelMsgBold.SetTypeface(fontSemibold, fontSemibold.Style);
            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);
            btnSi.SetTypeface(fontSemibold, fontSemibold.Style);
            btnNo.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgBold.Text = this._textMsgNegrita;
            labelMsgNormal.Text = this._textMensaje;
            btnSi.Click += btnSi_Click;
            btnNo.Click += btnNo_Click;

            return view;
        }


        /// <summary>
        /// Closes this dialog first, so the spinner and the report are not stacked on top of it.
        /// The purchase then runs using the fields this instance still holds.
        /// </summary>
        void btnNo_Click(object sender, EventArgs e)
        {
            this.Dialog.Dismiss();
            this.ComprarBolsaNormal();
        }

        void btnSi_Click(object sender, EventArgs e)
        {
            this.Dialog.Dismiss();
            this.ComprarBolsaAgrandada();
        }

        /// <summary>
        /// Buys the combo bundle. It shows the spinner, awaits comprarBolsa, hides the spinner, and
        /// then opens exactly one DialogBolsas2 chosen by the result code.
        /// </summary>
        async void ComprarBolsaAgrandada()
        {
            // Cast so the report dialog can be shown on the activity's FragmentManager, since this
            // fragment has already been dismissed.
            ActionBarActivity contex = (ActionBarActivity)_context;

            MensajesAppEntity result = null;

            dialog.Show();
            // The request removes hyphens from the line, so "12-34" becomes "1234". It strips "$"
            // and "." from the combo price, so "$3.000" becomes "3000".
            result = await BolsasController.Instance.comprarBolsa(new ComprarBolsaEntity
            {
                Linea = _linea.Replace("-", string.Empty),
                IdBolsa = objBolsa.IdBolsaAgrandaCombo,
                ValorBolsa = objBolsa.PrecioBolsaAgrandaTuCombo.Replace("$", string.Empty).Replace(".", string.Empty),
                IdTipoLinea = objBolsa.IdTipoLinea
            });
            dialog.Dismiss();

            // A null result and any code other than BuyBag01, BuyBag02 or BuyBag03 both end in the
            // generic "No se pudo realizar la compra" report.
            if (result != null)
            {
                // BuyBag01 saves an unread inbox message. Its Received date is a zero-padded day
                // and month plus a four-digit year, so day 5 of month 3 gives "05/03/" followed by
                // the year.
                if (result.Codigo.Equals("BuyBag01"))
                {
                    //Guardar Mensaje 
                    MensajesController.Instance.saveMensaje(_context, new MensajeEntity()
                    {
                        Id = -1,
                        Linea = _linea.Replace("-", string.Empty),
                        Title = string.Empty,
                        ShortMessage = "¡Ya tienes la Bolsa!",
                        LongMessage = "Descontamos " + objBolsa.PrecioBolsaAgrandaTuCombo + " de tu saldo.",
                        Read = false,
                        Received = System.DateTime.Now.Day.ToString("00") + "/" + System.DateTime.Now.Month.ToString("00") + "/" + System.DateTime.Now.Year.ToString("0000")
                    });

                    // The final true makes the report start ActivityMiPrepagoBolsas on _tab_bolsa
                    // when it is closed, so the bundles screen is rebuilt.
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Ya tienes la Bolsa!", "Descontamos " + objBolsa.PrecioBolsaAgrandaTuCombo + " de tu saldo.", this,
                    _linea, objBolsa.IdBolsaAgrandaCombo, objBolsa.PrecioBolsaAgrandaTuCombo, _tab_bolsa, true);

                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else if (result.Codigo.Equals("BuyBag02"))
                {
                    // BuyBag02 reports insufficient balance. The final false means closing the
                    // report only dismisses it.
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Oops!", "No tienes saldo suficiente para comprar esta bolsa.", this, _linea, objBolsa.IdBolsaAgrandaCombo, objBolsa.PrecioBolsaAgrandaTuCombo, _tab_bolsa, false);
                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else if (result.Codigo.Equals("BuyBag03"))
                {
                    // BuyBag03 shows a success title with an empty body and also reloads the
                    // bundles screen on close.
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "Has comprado con éxito tu Bolsa,", "", this, _linea, objBolsa.IdBolsaAgrandaCombo, objBolsa.PrecioBolsaAgrandaTuCombo, _tab_bolsa, true);
                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else
                {
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Oops!", "No se pudo realizar la compra.", this, _linea, objBolsa.IdBolsaAgrandaCombo, objBolsa.PrecioBolsaAgrandaTuCombo, _tab_bolsa, false);
                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
            }
            else
            {
                DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Oops!", "No se pudo realizar la compra.", this, _linea, objBolsa.IdBolsaAgrandaCombo, objBolsa.PrecioBolsaAgrandaTuCombo, _tab_bolsa, false);
                dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
            }
        }

        /// <summary>
        /// Buys the bundle first offered, not the combo. It routes postpaid lines to
        /// comprarBolsaPospago and all other line types to comprarBolsa, then maps the result codes
        /// the same way as the combo purchase, using IdBolsa and ValorBolsa in the texts.
        /// </summary>
        async void ComprarBolsaNormal()
        {
            MensajesAppEntity result = null;
            ActionBarActivity contex = (ActionBarActivity)_context;

            dialog.Show();
            // IdTipoLinea is a string, so it is compared with the Postpago enum value written as
            // text. GetHashCode on an int-backed enum returns its value, so a value of 2 compares
            // against "2".
            if (objBolsa.IdTipoLinea.Equals(TiposLinea.Postpago.GetHashCode().ToString()))
            {
                LoginEntityLocalDB loginEntity = LoginController.Instance.getLoginLocalDB();

                // With no stored login no request is sent, result stays null, and the generic
                // failure report is shown.
                if (loginEntity != null)
                {
                    // The postpaid request sends the stored user together with ProdItemId and
                    // PortId, and sends no price.
                    result = await BolsasController.Instance.comprarBolsaPospago(new ComprarBolsaEntity
                    {
                        Usuario = loginEntity.Usuario,
                        Linea = _linea.Replace("-", string.Empty),
                        IdBolsa = objBolsa.IdBolsa,
                        ProdItemId = objBolsa.ProdItemId,
                        PortId = objBolsa.PortId,
                        IdTipoLinea = objBolsa.IdTipoLinea
                    });
                }
            }
            else
            {
                // The prepaid request sends the price with "$" and "." stripped, as in the combo
                // purchase.
                result = await BolsasController.Instance.comprarBolsa(new ComprarBolsaEntity
                {
                    Linea = _linea.Replace("-", string.Empty),
                    IdBolsa = objBolsa.IdBolsa,
                    ValorBolsa = objBolsa.ValorBolsa.Replace("$", string.Empty).Replace(".", string.Empty),
                    IdTipoLinea = objBolsa.IdTipoLinea
                });
            }

            dialog.Dismiss();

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

                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Ya tienes la Bolsa!", "Descontamos " + objBolsa.ValorBolsa + " de tu saldo.", this,
                    _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, true);

                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else if (result.Codigo.Equals("BuyBag02"))
                {
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Oops!", "No tienes saldo suficiente para comprar esta bolsa.", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, false);
                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else if (result.Codigo.Equals("BuyBag03"))
                {
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "Has comprado con éxito tu Bolsa,", "", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, true);
                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
                else
                {
                    DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Oops!", "No se pudo realizar la compra.", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, false);
                    dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
                }
            }
            else
            {
                DialogBolsas2 dialog2 = new DialogBolsas2(_context, "¡Oops!", "No se pudo realizar la compra.", this, _linea, objBolsa.IdBolsa, objBolsa.ValorBolsa, _tab_bolsa, false);
                dialog2.Show(contex.FragmentManager, "dialog_bolsas2");
            }
        }


        /// <summary>
        /// Returns false when the balance is below the parsed cost, after showing a dialog whose
        /// RECARGAR button opens ActivityRecarga. For example, a balance of 1000 against a cost of
        /// 1500 shows that dialog and returns false, while 1500 against 1500 returns true.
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
