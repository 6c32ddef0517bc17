/*
 * Shows a message and a single button that closes the dialog and opens ActivityAutenticacion. The
 * constructor makes it non-cancelable; the two texts are saved in the instance-state bundle and
 * read back in OnCreate when the fragment is rebuilt.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Content.Res;
using Android.Graphics;
using PrivoTec.Utils;

namespace PrivoTec.Fragments
{
    public class DialogSessionTimeOut : DialogFragment, IDialogInterfaceOnKeyListener
    {
        private Context _context;
        private AssetManager assets;

        private string      _mensaje;
        private string      _textButton;
        Typeface fontLight = CustomTypeFace.SourceSansProLight;
        Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;

        public DialogSessionTimeOut(Context context, string textMensaje, string textButton)
        {
            this._context = context;
            this._mensaje = textMensaje;
            this._textButton = textButton;
            // Tapping outside or pressing Back does not close it, so the button is the only way
            // out.
            this.Cancelable = false;
        }

        /// <summary>
        /// The platform recreates the shown dialog through this constructor when it restores the
        /// activity; OnCreate then takes the texts back from OnSaveInstanceState.
        /// </summary>
        public DialogSessionTimeOut()
        {
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            
            SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            // Only on a rebuild: the hosting Activity replaces the lost context, and the texts
            // come from the keys written by OnSaveInstanceState.
            if (savedInstanceState != null) {
                this._context = Activity;
                this._mensaje = savedInstanceState.GetString ("mensaje");
                this._textButton = savedInstanceState.GetString ("textButton");
            }
            // Must follow the restore above, since after a rebuild _context is null until it is
            // set from Activity.
            assets = this._context.Assets;
            base.OnCreate (savedInstanceState);
        }

        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState (outState);
            // Keys must match the ones read in OnCreate.
            outState.PutString ("mensaje", _mensaje);
            outState.PutString ("textButton", _textButton);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate (Resource.Layout.DialogSessionTimeOut, container, false);

            Button btnCerrar  = v.FindViewById<Button> (Resource.Id.btnConfirmar);
            TextView msgView  = v.FindViewById<TextView> (Resource.Id.messageView);

            msgView.SetTypeface (fontLight, fontLight.Style);
            btnCerrar.SetTypeface (fontSemibold, fontSemibold.Style);

            msgView.Text = _mensaje;
            btnCerrar.Text = _textButton;
            // Padding values are in pixels.
            btnCerrar.SetPadding (20, 5, 20, 5);

            btnCerrar.Click += btnCerrar_Click;

            return v;

        }

        /// <summary>
        /// Returns true for Back to mark it as handled; every other key returns false and goes on
        /// to normal handling.
        /// </summary>
        public bool OnKey (IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if(keyCode == Keycode.Back){
                return true;
            }   
            return false;
        }

        /// <summary>
        /// Dismisses first, then starts ActivityAutenticacion from this fragment, with _context as
        /// the intent's package context.
        /// </summary>
        private void btnCerrar_Click (object sender, EventArgs e){
            this.Dialog.Dismiss ();
            StartActivity(new Intent(_context, typeof(ActivityAutenticacion)));
        }
    }
}
