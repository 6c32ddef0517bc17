/*
 * Shows an HTML-formatted message with a close button. The message comes from the constructor, or
 * after a rebuild from the instance-state bundle under the key mensaje; the close button only
 * dismisses.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using PrivoTec.Manager;
using Android.Content.Res;
using Android.Text;
using Android.Graphics;
using PrivoTec.Utils;

namespace PrivoTec.Fragments
{
    public class DialogVerMasRoaming : DialogFragment
    {
        private Context _context;
        private AssetManager assets;
        private string _textMensaje;
        private Intent _intent;
        private DialogCargando dialog;

        private Typeface fontLight = CustomTypeFace.SourceSansProLight;

        /// <summary>
        /// Stores the message and intent and prepares a loading dialog.
        /// </summary>
        public DialogVerMasRoaming(Context context, string txtMensaje, Intent action) 
        {

            this._context = context;
            this._textMensaje = txtMensaje;
            this._intent = action;

            dialog = new DialogCargando (context);

        }

        /// <summary>
        /// The platform recreates the shown dialog through this constructor when it restores the
        /// activity; OnCreate then takes the message back from OnSaveInstanceState.
        /// </summary>
        public DialogVerMasRoaming()
        {
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            // Only on a rebuild: the hosting Activity stands in for the lost context, and this
            // runs before Assets is read below.
            if (savedInstanceState != null) {
                this._context = Activity;
                this._textMensaje = savedInstanceState.GetString ("mensaje");
            }
            assets = this._context.Assets;
            base.OnCreate (savedInstanceState);
        }

        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);
            // Same key that OnCreate reads back.
            outState.PutString ("mensaje", _textMensaje);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // Inflated without attaching to container, since the dialog attaches the returned view
            // itself.
            View v = inflater.Inflate (Resource.Layout.DialogVerMasRoaming, container, false);

            TextView textMensaje         = v.FindViewById<TextView> (Resource.Id.textMensaje);
            Button buttonCerrar          = v.FindViewById<Button> (Resource.Id.buttonCerrar);

            textMensaje.SetTypeface (fontLight,fontLight.Style);

            // Html.FromHtml turns markup into styled text, so a message like <b>Nota</b> shows
            // Nota in bold rather than the tags.
            textMensaje.TextFormatted = Html.FromHtml(_textMensaje);

            buttonCerrar.Click += buttonCerrar_Click;
            return v;
        }

        /// <summary>
        /// Only dismisses the dialog.
        /// </summary>
        private void buttonCerrar_Click (object sender, EventArgs e)
        {
            this.Dialog.Dismiss ();
        }
    }
}
