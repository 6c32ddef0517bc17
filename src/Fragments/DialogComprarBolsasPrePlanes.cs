/*
 * Shows a single-button confirmation for buying a pre-plan bag and, on tap, runs the purchase. The
 * button handler first compares the bag's balance with its price and opens a recharge prompt if it
 * falls short. Otherwise it sends the bag entity to PrePlanController with a loading indicator
 * shown, then opens a follow-up dialog based on the response code. The Context passed in must be
 * an ActionBarActivity, because the handler casts it to reach its FragmentManager.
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
using PrivoTec.Manager;
using System;
using PrivoTec.ConstantsConfiguration;
using Android.Support.V7.App;

namespace PrivoTec.Fragments
{
    public class DialogComprarBolsasPrePlanes : DialogFragment
    {
        /*===============================
            * PARAMETROS LOCALES
            *===============================*/
        private Context _context;
        private AssetManager assets;
        private Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        private Typeface fontLight = CustomTypeFace.SourceSansProLight;
        private string _textMsgNegrita;
        private string _textMensaje;
        private Intent _intent;
        private TextView labelMsgBold;
        private TextView labelMsgNormal;
        /// <summary>
        /// Loading indicator shown only while the purchase request runs. It is separate from the
        /// fragment's own Dialog property, which is this confirmation window.
        /// </summary>
        DialogCargando dialog;
        DialogGeneralCustomButton dialogGeneral;
        PrePlanCompraBolsaEntity objBolsa;

        /// <summary>
        ///     Instancia un objeto de la clase DialogComprarBolsasPrePlanes 
        /// </summary>
        /// <param name="context">contexto de activity</param>
        /// <param name="textMensaje">Texto de el mensaje a mostrar</param>
        public DialogComprarBolsasPrePlanes(Context context, string textMsgNegrita, string textMensaje, Intent action, PrePlanCompraBolsaEntity bolsa)
        {
            this._context = context;
            this._textMsgNegrita = textMsgNegrita;
            this._textMensaje = textMensaje;
            this._intent = action;
            this.objBolsa = bolsa;
            // The loading indicator is created once here and reused on every tap of the button.
            dialog = new DialogCargando(context);
        }

        /// <summary>
        ///     Pone el estilo del Dialog
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override void OnCreate(Bundle savedInstanceState)
        {
            // The style is set before base.OnCreate so it applies when the fragment builds its
            // dialog window.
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
            var view = inflater.Inflate(Resource.Layout.DialogConfirmarBolsasCompartidas, container, false);
            Button btnCancelar = view.FindViewById<Button>(Resource.Id.btnCancelar);
            Button btnComprar = view.FindViewById<Button>(Resource.Id.btnComprar);
            labelMsgBold = view.FindViewById<TextView>(Resource.Id.txt_msgNegrita);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.txt_msgNoNegrita);

            labelMsgBold.SetTypeface(fontSemibold, fontSemibold.Style);
            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);
            btnCancelar.SetTypeface(fontSemibold, fontSemibold.Style);
            btnComprar.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgBold.Text = _textMsgNegrita;
            labelMsgNormal.Text = _textMensaje;

            btnComprar.Click += btnComprar_Click;
            btnComprar.Text = "ACEPTAR";
            // The shared layout has two buttons; hiding Cancel leaves ACEPTAR as the only action.
            btnCancelar.Visibility = ViewStates.Gone;
            btnComprar.SetPadding(10, 0, 10, 0);

            return view;
        }

        private async void btnComprar_Click(object sender, System.EventArgs e)
        {
            // The cast throws InvalidCastException if the dialog was built with a Context that is
            // not an ActionBarActivity.
            ActionBarActivity contex = (ActionBarActivity)_context;
            dialogGeneral = null;
            Intent intent = null;
            // Both values go through Convert.ToInt32 before they are compared. For example, Saldo
            // 3000 and Valor 5000 give 3000 < 5000, so a recharge prompt opens and no request is
            // sent.
            if(Convert.ToInt32(objBolsa.Saldo) < Convert.ToInt32(objBolsa.Valor))
            {
                intent = new Intent(_context, typeof(ActivityRecarga));
                new DialogTitleBoldCustomButton(_context, string.Empty, _context.GetString(PrivoTec.Resource.String.text_message_sin_saldo), "RECARGA AHORA", intent).
                    Show(contex.FragmentManager, "dialog_recargar");
                // This early return skips the final Dismiss, so the confirmation stays open under
                // the recharge prompt.
                return;
            }
            dialog.Show();
            // The loading indicator covers the awaited call and is dismissed before any result
            // dialog is opened.
            MensajesAppEntity response = await PrePlanController.Instance.ComprarBolsaPrePlanes(objBolsa);
            dialog.Dismiss();
            if (response != null)
            {
                // Only BuyBagPrePlan00 counts as success. The follow-up dialog leads to
                // ActivityPrePlanes and reports the price formatted by convertToMoney.
                if (!string.IsNullOrEmpty(response.Codigo) && response.Codigo.Equals("BuyBagPrePlan00"))
                {
                    intent = new Intent(_context, typeof(ActivityPrePlanes));
                    new DialogTitleBoldCustomButton(_context, "¡Ya tienes la bolsa!", string.Format("Descontamos {0} de tu saldo.", GeneralsFunctions.convertToMoney(objBolsa.Valor)), "ACEPTAR", intent).
                       Show(contex.FragmentManager, "dialog_result");
                }
                else if (!string.IsNullOrEmpty(response.Codigo) && response.Codigo.Equals("BuyBagPrePlan01"))
                {
                    // BuyBagPrePlan01, any other code and a null response all show the same
                    // general error text. Only the fragment tag differs for the null case.
                    dialogGeneral = new DialogGeneralCustomButton(_context, _context.GetString(PrivoTec.Resource.String.text_message_error_general), "ACEPTAR", null, true);                    
                    dialogGeneral.Show(contex.FragmentManager, "dialog_result1");
                }
                else
                {
                    dialogGeneral = new DialogGeneralCustomButton(_context, _context.GetString(PrivoTec.Resource.String.text_message_error_general), "ACEPTAR", null, true);
                    dialogGeneral.Show(contex.FragmentManager, "dialog_result1");
                }

            }
            else
            {
                dialogGeneral = new DialogGeneralCustomButton(_context, _context.GetString(PrivoTec.Resource.String.text_message_error_general), "ACEPTAR", null, true);
                dialogGeneral.Show(contex.FragmentManager, "dialog_general");
            }

            // Closes this confirmation after a result dialog has been opened, whatever the
            // outcome.
            Dialog.Dismiss();
        }
    }
}
