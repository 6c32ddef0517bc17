/*
 * Shows a message with two buttons. The first button, when an Intent was given, opens that screen
 * and finishes the current activity; the second button only closes the dialog. The Context must be
 * an ActionBarActivity for the finish step.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Content.Res;
using Android.Graphics;
using PrivoTec.Utils;

namespace PrivoTec.Fragments
{
    public class DialogGeneralTwoButons : DialogFragment
    {
        /*===============================
            * PARAMETROS LOCALES
            *===============================*/
        private Context _context;
        private AssetManager assets;
        private Typeface fontSemibold = CustomTypeFace.SourceSansProSemiBold;
        private Typeface fontLight = CustomTypeFace.SourceSansProLight;
        private string _textMensaje;
        private Intent _intent;
        private string _textButtonUno;
        private string _textButtonDos;
        private TextView labelMsgBold;
        private TextView labelMsgNormal;

        /// <summary>
        ///     Instancia un objeto de la clase DialogGeneralTwoButons 
        /// </summary>
        /// <param name="context">contexto de activity</param>
        /// <param name="textMensaje">Texto de el mensaje a mostrar</param>
        public DialogGeneralTwoButons(Context context, string textMensaje, string textButtonUno, string textButtonDos, Intent action)
        {
            _context = context;
            _textMensaje = textMensaje;
            _textButtonUno = textButtonUno;
            _textButtonDos = textButtonDos;
            _intent = action;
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
            View view = inflater.Inflate(Resource.Layout.DialogGeneralCustomTwoButton, container, false);
            // The first button is bound to the btnUno1 view and the second to the btnUno view.
            // Their labels and handlers follow that mapping.
            Button btnUno = view.FindViewById<Button>(Resource.Id.btnUno1);
            Button btnDos = view.FindViewById<Button>(Resource.Id.btnUno);
            labelMsgNormal = view.FindViewById<TextView>(Resource.Id.msgMensaje);

            labelMsgNormal.SetTypeface(fontLight, fontLight.Style);            
            btnUno.SetTypeface(fontSemibold, fontSemibold.Style);
            btnDos.SetTypeface(fontSemibold, fontSemibold.Style);

            labelMsgNormal.Text = _textMensaje;
            btnUno.Text = _textButtonUno;
            btnDos.Text = _textButtonDos;

            btnUno.Click += btnUno_Click;
            btnDos.Click += btnDos_Click;

            return view;
        }

        private async void btnUno_Click(object sender, System.EventArgs e)
        {
            // With a null Intent the first button behaves like the second and only closes the
            // dialog.
            Dialog.Dismiss();
            if (_intent != null)
            {
                // The new activity is started before the current one is finished. The cast throws
                // InvalidCastException if the Context is not an ActionBarActivity.
                this.StartActivity(_intent);
                ((Android.Support.V7.App.ActionBarActivity)_context).Finish();
            }
        }

        private async void btnDos_Click(object sender, System.EventArgs e)
        {            
            // Closes the dialog with no navigation, leaving the current screen as it was.
            Dialog.Dismiss();
        }
    }
}
