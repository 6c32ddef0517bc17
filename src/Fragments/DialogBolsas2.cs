/*
 * Reports the outcome of a bundle purchase with a bold title, a message and one close button. When
 * built with recargarVista true, closing starts ActivityMiPrepagoBolsas on the given tab and then
 * dismisses the dialog. When it is false, closing only dismisses. Both purchase dialogs create it
 * after their controller call returns.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Utils;
using System;

namespace PrivoTec.Fragments
{
        public class DialogBolsas2 : DialogFragment
        {
            Context _context;
            AssetManager assets;
            string _textMsgNegrita;
            string _textMensaje;
            /// <summary>
            /// The calling dialog; it is stored and not used here.
            /// </summary>
            DialogFragment _dialogOrigen;
            string _linea;
            string _idBolsa;
            string _valorBolsa;
            TabsBolsas _tab_bolsa;
            /// <summary>
            /// true for successful purchases, so closing the dialog rebuilds the bundles screen.
            /// </summary>
            bool _recargarVista;
            TextView labelMsgBold;
            TextView labelMsgNormal;
            Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
            Typeface fontLight = CustomTypeFace.SourceSansProLight;

            public DialogBolsas2(Context context, string textMsgNegrita, string textMensaje, DialogFragment dialogOrigen, string linea, string idBolsa, string valorBolsa, TabsBolsas tab_bolsa, bool recargarVista)
            {
                this._context = context;
                this._textMsgNegrita = textMsgNegrita;
                this._textMensaje = textMensaje;
                this._dialogOrigen = dialogOrigen;
                this._linea = linea;
                this._idBolsa = idBolsa;
                this._valorBolsa = valorBolsa;
                this._tab_bolsa = tab_bolsa;
                this._recargarVista = recargarVista;
            }

            public override void OnCreate(Bundle savedInstanceState)
            {
                base.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
                this.assets = this._context.Assets;
                base.OnCreate(savedInstanceState);
            }

            /// <summary>
            /// Inflates the layout, applies the fonts, and fills the title and message from the
            /// constructor texts.
            /// </summary>
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = inflater.Inflate(Resource.Layout.fragment_dialog_bolsas_2, container, false);

                Button btnCerrar = view.FindViewById<Button>(Resource.Id.btncerrar_popup2);
                labelMsgBold = view.FindViewById<TextView>(Resource.Id.txtmsg_negrita2);
                labelMsgNormal = view.FindViewById<TextView>(Resource.Id.txtmensaje2);

                labelMsgBold.SetTypeface(fontSemibold, fontSemibold.Style);
                labelMsgNormal.SetTypeface(fontLight, fontLight.Style);

                btnCerrar.SetTypeface(fontSemibold, fontSemibold.Style);

                labelMsgBold.Text = this._textMsgNegrita;
                labelMsgNormal.Text = this._textMensaje;

                btnCerrar.Click += btnCerrar_Click;

                return view;
            }

            /// <summary>
            /// Closing behavior depends only on _recargarVista.
            /// </summary>
            void btnCerrar_Click(object sender, EventArgs e)
            {

                if (_recargarVista)
                {

                    Intent intent = new Intent(_context, typeof(ActivityMiPrepagoBolsas));
                    // The tab travels as the enum's numeric value in text, so a value of 1 is sent
                    // as "1" under the key "tab_bolsa".
                    intent.PutExtra("tab_bolsa", _tab_bolsa.GetHashCode().ToString());
                    // The activity is started before the dialog is dismissed, while the fragment
                    // is still attached and can start it.
                    this.StartActivity(intent);
                    this.Dialog.Dismiss();
                }
                else
                {
                    this.Dialog.Dismiss();
                }
            }

        }
}
