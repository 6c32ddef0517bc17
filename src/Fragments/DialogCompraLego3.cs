/*
 * Shows a message and one button, with both texts supplied by the caller. The button opens the
 * configured UrlSelnoria address through NativeBrowser. The Intent passed to the constructor is
 * stored, and the button handler does not use it.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PrivoTec.Entity;
using static PrivoTec.Entity.Enumeradores;
using PrivoTec.Utils;
using Java.Lang;

namespace PrivoTec.Fragments 
{
    public class DialogCompraLego3 : DialogFragment
    {
        Context _context;
        AssetManager assets;
        string _textMensaje;
        string _textButton;
        Intent _intent;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;

        public DialogCompraLego3(Context context, string textMensaje, string textButton, Intent intent)
        {
            this._context = context;
            this._textMensaje = textMensaje;
            this._textButton = textButton;
            this._intent = intent;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            this.assets = this._context.Assets;
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflates the layout, sets the light font on the message and the caller's text on the
        /// button, and wires the click.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_dialog_comprar_lego3, container, false);

            Button btnComprar = view.FindViewById<Button>(Resource.Id.btnComprarLego);

            TextView textViewMensaje = view.FindViewById<TextView>(Resource.Id.txtmensaje4);
            textViewMensaje.SetTypeface(fontLight, fontLight.Style);

            btnComprar.SetTypeface(fontLight, fontSemibold.Style);

            textViewMensaje.Text = this._textMensaje;
            btnComprar.Text = this._textButton;

            // The handler only opens the browser; the dialog stays up.
            btnComprar.Click += btnComprar_Click;

            return view;
        }

        /// <summary>
        /// Each press creates a new NativeBrowser and opens the same configured address with this
        /// dialog's stored context.
        /// </summary>
        void btnComprar_Click(object sender, EventArgs e)
        {
            NativeBrowser browserSelnoria = new NativeBrowser();

            browserSelnoria.openNativeBrowser(this._context, PrivoTec.ConstantsConfiguration.ConstantsConfigurationList.UrlSelnoria);
        }
    }
}
