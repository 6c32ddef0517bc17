/*
 * Reports a payment result from JavaScript in a WebView back to the app, then saves an inbox
 * message and shows a result dialog. Each bridge object is built with the amount, the line and a
 * return-view key. The page calls finishOperationDebit or finishOperationCredit, and the branch
 * taken depends on the status codes and the return-view key. For "view_recarga", an approved
 * payment is followed by a PostRecharging request, and only a response id of "Recharge02" counts
 * as success. For bill payment, the success message is saved locally without any server call.
 */
using System;
using Java.Interop;
using Android.Webkit;
using Android.Util;
using Java.Lang;
using Android.Support.V7.App;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using PrivoTec.Fragments;
using PrivoTec.Manager;
using PrivoTec.Entity;
using Android.Content;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Utils;

namespace PrivoTec
{
    /// <summary>
    /// WebView bridge for the debit callback. All fields are set only in the constructor and are
    /// then read by finishOperationDebit.
    /// </summary>
    public class PseInterface: Java.Lang.Object, IRunnable
    {
        Android.Content.Context _context;
        Android.App.FragmentManager fm;
        /// <summary>
        /// Amount copied into valorRecargar of the recharge request as text, without any
        /// conversion.
        /// </summary>
        private string _valor = string.Empty;
        private string _linea = string.Empty;
        /// <summary>
        /// Selects the flow: "view_recarga" means recharge and "view_factura" means bill payment.
        /// On debit success, any value other than "view_recarga" takes the bill branch. The failure
        /// branches test only these two values and show nothing for any other.
        /// </summary>
        private string _volver = string.Empty;
        /// <summary>
        /// Both intents are built once here and handed to the result dialogs as the screen to
        /// return to.
        /// </summary>
        private Intent intentRecarga, intentFactura;
        private int _idTipoLinea;


        public PseInterface(Android.Content.Context context, Android.App.FragmentManager fm, string valor, int idTipoLinea, string linea, string volver)
        {
            this._context = context;
            this.fm = fm;
            this._valor = valor;
            this._linea = linea;
            this._volver = volver;
            this._idTipoLinea = idTipoLinea;

            intentRecarga = new Intent(context, typeof(ActivityRecarga));
            intentFactura = new Intent(context, typeof(ActivityMiFactura));
        }

        /// <summary>
        /// Implements IRunnable by showing a short toast on the stored context.
        /// </summary>
        public void Run()
        {
            Android.Widget.Toast.MakeText(this._context, "Hello from C#", Android.Widget.ToastLength.Short).Show();
        }

        /// <summary>
        /// The two attributes expose the method to the page's JavaScript by name. All arguments
        /// arrive as strings, and only the first two decide the branch.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public async void finishOperationDebit(string polTransactionState, string polResponseCode, string Estado, string pseBank, string typePerson)
        {
            // The stored context must be an ActionBarActivity or this cast throws. Its
            // FragmentManager hosts every dialog shown below.
            var contex = (ActionBarActivity)_context;

            // The payload is built before branching, but only the recharge success path sends it.
            RechargEntity obj = new RechargEntity();
            obj.valorRecargar = this._valor;
            obj.linea = _linea;

            // State "4" with response code "1" is the only pair treated as approved. A pair that
            // matches none of the four branches shows no dialog at all.
            if (polTransactionState == "4" && polResponseCode == "1")
            {
                GeneralsFunctions.WriteLog("PseInterface valor antes PostRecharging=" + this._valor);
                RechargResponseEntity result = null;

                // In the recharge flow, payment approval is not enough: the recharge service must
                // confirm as well.
                if (this._volver.Equals("view_recarga"))
                {
                    result = await RecargaController.Instance.PostRecharging(obj);

                    // A null result and any id other than "Recharge02" both lead to the same
                    // not-approved dialog. Success is therefore shown only when the server
                    // confirms.
                    if (result != null)
                    {
                        if (result.id_Mensaje == "Recharge02")
                        {
                            // Stores an unread inbox entry with Id -1 and the line without dashes,
                            // so "12-34" becomes "1234". The received stamp is the day and month
                            // padded to two digits and the year to four, joined by slashes; day 7
                            // becomes "07".
                            MensajesController.Instance.saveMensaje(contex, new MensajeEntity { Id = -1, Linea = _linea.Replace("-", string.Empty), ShortMessage = "Tu recarga ha sido exitosa.", LongMessage = result.Mensaje, Read = false, Received = DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") });

                            // Uses the server's Mensaje as the dialog body, so the dialog and the
                            // saved entry show the same text.
                            new DialogTitleBoldCustomButton(contex, "Tu recarga ha sido exitosa.", result.Mensaje, "VOLVER", intentRecarga).Show(contex.FragmentManager, "msg_result");
                        }
                        else
                        {
                            new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(contex.FragmentManager, "msg_recargaerror");
                        }
                    }
                    else
                    {
                        new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(contex.FragmentManager, "msg_recargaerror");
                    }
                }
                else
                {
                    // In the bill-payment success path nothing is sent to the server. The saved
                    // message and the dialog use the same fixed text.
                    MensajesController.Instance.saveMensaje(contex, new MensajeEntity { Id = -1, Linea = _linea.Replace("-", string.Empty), ShortMessage = "Pago factura", LongMessage = "Tu transacción ha sido exitosa,\n el pago se reflejará en las\n próximas 48 horas.", Read = false, Received = DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") });
                    new DialogGeneralCustomButton(contex, "Tu transacción ha sido exitosa,\n el pago se reflejará en las\n próximas 48 horas.", "ACEPTAR", intentFactura, true).Show(contex.FragmentManager, "msg_result");
                }
            }
            else if (polTransactionState == "6" && polResponseCode == "5")
            {
                // The rejection pairs ("6","5"), ("6","4") and ("12","9994") all produce the same
                // dialogs. Only the wording and the return intent differ between the recharge and
                // bill flows.
                if (_volver.Equals("view_recarga"))
                {
                    new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(contex.FragmentManager, "msg_recargaerror");
                }
                else if (_volver.Equals("view_factura"))
                {
                    new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu transacción no ha sido aprobada.", "VOLVER", intentFactura).Show(contex.FragmentManager, "msg_recargaerror");
                }
            }
            else if (polTransactionState == "6" && polResponseCode == "4")
            {
                if (_volver.Equals("view_recarga"))
                {
                    new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(contex.FragmentManager, "msg_recargaerror");
                }
                else if (_volver.Equals("view_factura"))
                {
                    new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu transacción no ha sido aprobada.", "VOLVER", intentFactura).Show(contex.FragmentManager, "msg_recargaerror");
                }
            }
            else if (polTransactionState == "12" && polResponseCode == "9994")
            {
                if (_volver.Equals("view_recarga"))
                {
                    new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(contex.FragmentManager, "msg_recargaerror");
                }
                else if (_volver.Equals("view_factura"))
                {
                    new DialogTitleBoldCustomButton(contex, "Lo sentimos.", "Tu transacción no ha sido aprobada.", "VOLVER", intentFactura).Show(contex.FragmentManager, "msg_recargaerror");
                }
            }
        }
    }

    /// <summary>
    /// Request payload for PostRecharging. The JsonProperty attributes fix the JSON keys to
    /// valorRecargar and linea.
    /// </summary>
    public class RechargEntity
    {
        [JsonProperty(PropertyName = "valorRecargar")]
        public string valorRecargar { get; set; }
        [JsonProperty(PropertyName = "linea")]
        public string linea { get; set; }
    }

    /// <summary>
    /// Response of PostRecharging. id_Mensaje decides success, and Mensaje, read from the JSON key
    /// "mensaje", becomes the dialog body and the saved message text.
    /// </summary>
    public class RechargResponseEntity
    {
        [JsonProperty(PropertyName = "id_Mensaje")]
        public string id_Mensaje { get; set; }

        [JsonProperty(PropertyName = "mensaje")]
        public string Mensaje { get; set; }
    }

    /// <summary>
    /// Bridge for the credit callback, built with the same data as PseInterface. No activity cast
    /// is done here: its dialogs use the FragmentManager passed to the constructor.
    /// </summary>
    public class CreditoInterface : Java.Lang.Object, IRunnable
    {
        Android.Content.Context context;
        Android.App.FragmentManager fm;
        private string _valor = string.Empty;
        private string _linea = string.Empty;
        private string _volver = string.Empty;
        private Intent intentRecarga, intentFactura;
        private int _idTipoLinea;

        public CreditoInterface(Android.Content.Context context, Android.App.FragmentManager fm, string valor, int idTipoLinea, string linea, string volver)
        {
            this.context = context;
            this.fm = fm;
            this._valor = valor;
            this._linea = linea;
            this._volver = volver;
            this._idTipoLinea = idTipoLinea;

            intentRecarga = new Intent(context, typeof(ActivityRecarga));
            intentFactura = new Intent(context, typeof(ActivityMiFactura));
        }

        public void Run()
        {
            Android.Widget.Toast.MakeText(this.context, "Hello from C#", Android.Widget.ToastLength.Short).Show();
        }

        /// <summary>
        /// Receives a single result string. "APPROVED" is the only success value and is matched
        /// case-sensitively; every other value, including null, takes the failure branch.
        /// </summary>
        [Export]
        [JavascriptInterface]
        public async void finishOperationCredit(string responseCode)
        {
            RechargEntity obj = new RechargEntity();
            obj.valorRecargar = this._valor;
            obj.linea = _linea;
            if (responseCode == "APPROVED")
            {
                GeneralsFunctions.WriteLog("CreditoInterface valor antes PostRecharging=" + this._valor);
                // Unlike the debit path, bill success here requires _volver to be exactly
                // "view_factura". Any other value shows nothing.
                if (_volver.Equals("view_recarga"))
                {
                    RechargResponseEntity result = await RecargaController.Instance.PostRecharging(obj);

                    // A null result and a non-"Recharge02" id both end in the not-approved dialog,
                    // so success appears only after server confirmation.
                    if (result != null)
                    {
                        if (result.id_Mensaje == "Recharge02")
                        {
                            MensajesController.Instance.saveMensaje(context, new MensajeEntity { Id = -1, Linea = _linea.Replace("-", string.Empty), ShortMessage = "Tu recarga ha sido exitosa.", LongMessage = result.Mensaje, Read = false, Received = DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") });
                            // Success and failure both use the fragment tag "msg_recarga" here,
                            // while the debit path uses different tags for each.
                            new DialogTitleBoldCustomButton(context, "Tu recarga ha sido exitosa.", result.Mensaje, "VOLVER", intentRecarga).Show(fm, "msg_recarga");
                        }
                        else
                        {
                            new DialogTitleBoldCustomButton(context, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(fm, "msg_recarga");
                        }
                    }
                    else
                    {
                        new DialogTitleBoldCustomButton(context, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(fm, "msg_recarga");
                    }
                }
                else if (_volver.Equals("view_factura"))
                {
                    MensajesController.Instance.saveMensaje(context, new MensajeEntity { Id = -1, Linea = _linea.Replace("-", string.Empty), ShortMessage = "Pago factura", LongMessage = "Tu transacción ha sido exitosa,\n el pago se reflejará en las\n próximas 48 horas.", Read = false, Received = DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") });

                    new DialogGeneralCustomButton(context, "Tu transacción ha sido exitosa,\n el pago se reflejará en las\n próximas 48 horas.", "ACEPTAR", intentFactura, true).Show(fm, "msg_result");
                }
            }
            else
            {
                if (_volver.Equals("view_recarga"))
                {
                    new DialogTitleBoldCustomButton(context, "Lo sentimos.", "Tu recarga no ha sido aprobada.", "VOLVER", intentRecarga).Show(fm, "msg_recargaerror");
                }
                // These are separate ifs, but the two keys are distinct strings, so at most one
                // dialog appears.
                if (_volver.Equals("view_factura"))
                {
                    // The bill failure text differs from the debit path's wording.
                    new DialogTitleBoldCustomButton(context, "Lo sentimos.", "Transacción no exitosa", "VOLVER", intentFactura).Show(fm, "msg_recargaerror");
                }
            }
        }
    }
}
