/*
 * Pairs two integer ids, IdTrafico and IdRecursoTrafico, with a decimal ValRecurso; no JSON or
 * SQLite attributes are set, and decimal keeps base-ten amounts exact.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Provider;
using Android.Util;
using Android.Graphics;
using Java.IO;
using PrivoTec.Entity;
using PrivoTec.Fragments;
using Android.Telephony;

namespace PrivoTec.Entity
{
    public class ControlValorTuLego
    {
        public int IdTrafico { get; set; }
        public int IdRecursoTrafico { get; set; }
        public decimal ValRecurso { get; set; }
    }
}
