/*
 * Wraps a non-cancelable, indeterminate spinner ProgressDialog with the message "Cargando....".
 * Callers call Show before a request and Dismiss after it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace PrivoTec.Fragments
{
   public class DialogCargando
    {
        ProgressDialog alert;

        public DialogCargando(Context context)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(context);
            alert = new ProgressDialog(context);
            alert.SetMessage("Cargando....");
            alert.SetCancelable(false);
            alert.Indeterminate = true;
            alert.SetProgressStyle(ProgressDialogStyle.Spinner);
        }

        public void Show()
        {
            this.alert.Show();
        }

        /// <summary>
        /// Cancels only when the spinner is showing, so calling Dismiss on a hidden spinner does
        /// nothing.
        /// </summary>
        public void Dismiss()
        {
            if (this.alert.IsShowing)
            {
                this.alert.Cancel();
            }
        }

        public bool IsVisible()
        {
            return this.alert.IsShowing;
        }
    }
}
