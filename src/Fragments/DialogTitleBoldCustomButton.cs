/*
 * Shows an optional bold heading over a body text, with one button that closes the dialog and,
 * when an intent was given, starts it. The constructor stores the texts and intent; OnCreateView
 * lays them out and hides the heading when it is null or empty.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace PrivoTec.Fragments
{
    public class DialogTitleBoldCustomButton : DialogFragment
    {

        private Context _context;
        private Android.Content.Res.AssetManager assets;
        private string      _textMsgNegrita;
        private string      _textMensaje;
        /// <summary>
        /// Optional; null makes the button only close the dialog.
        /// </summary>
        private Android.Content.Intent _intent;
        private string      _textButton;

        private TextView labelMsgBold;
        private TextView labelMsgNormal;

        private Android.Graphics.Typeface fontSemibold = PrivoTec.Utils.CustomTypeFace.SourceSansProSemiBold;
        private Android.Graphics.Typeface fontLight = PrivoTec.Utils.CustomTypeFace.SourceSansProLight;

        public DialogTitleBoldCustomButton(Context context, string textMsgNegrita, string textMensaje, string textButton, Android.Content.Intent action)
        {
            this._context = context;
            this._textMsgNegrita = textMsgNegrita;
            this._textMensaje = textMensaje;
            this._textButton = textButton;
            this._intent = action;
        }

        /// <summary>
        /// The style is set before base.OnCreate so the dialog is built without a title; _context
        /// must be non-null here to read Assets.
        /// </summary>
        public override void OnCreate (Bundle savedInstanceState)
        {
            
            SetStyle(DialogFragmentStyle.NoTitle, Android.Resource.Style.ThemeDeviceDefaultDialogNoActionBar);
            assets = this._context.Assets;
            base.OnCreate (savedInstanceState);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View v = inflater.Inflate (Resource.Layout.DialogTitleBoldNormalCustomButton, container, false);

            Button btnCerrar = v.FindViewById<Button> (Resource.Id.btnConfirmar);
            
            labelMsgBold   = v.FindViewById<TextView> (Resource.Id.labelMsgBold);
            labelMsgNormal = v.FindViewById<TextView> (Resource.Id.labelMsgNormal);


            // Heading and button use the semibold face, the body the light one.
            labelMsgBold.SetTypeface (fontSemibold,fontSemibold.Style);
            labelMsgNormal.SetTypeface (fontLight,fontLight.Style);

            btnCerrar.SetTypeface (fontSemibold,fontSemibold.Style);

            // Si el mensaje en negrita viene vacio o null, no visualizamos, y ajustamos la ventan.

            string textMensaje = _textMensaje;
            // Gone, not Invisible, removes the label's space entirely when there is no heading.
            if (!String.IsNullOrEmpty (_textMsgNegrita)) {
                labelMsgBold.Text           = _textMsgNegrita;
                labelMsgBold.Visibility     = ViewStates.Visible;
            } else {
                labelMsgBold.Visibility     = ViewStates.Gone;
                // With no bold title, a blank line at the top of the body takes the title's place
                // in the layout.
                textMensaje = "   \n" + _textMensaje;
            }

            // The body is set once, after the branch, from the local copy, so _textMensaje itself
            // is never changed and a second OnCreateView does not add the prefix twice.
            labelMsgNormal.Text         = textMensaje;
            btnCerrar.Text              = _textButton;

            btnCerrar.Click += btnCerrar_Click;

            return v;

        }

        /// <summary>
        /// Dismisses before starting the intent; with a null intent only the dismissal happens.
        /// </summary>
        private async void btnCerrar_Click (object sender, EventArgs e){
            this.Dialog.Dismiss ();

            if(_intent != null){
                StartActivity(_intent);
            }

        }
    }
}
