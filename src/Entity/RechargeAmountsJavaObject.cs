/*
 * Id and amount pair derived from Java.Lang.Object, so instances can be handed to Android APIs
 * that expect Java objects.
 */
using System;
using Android.Content.Res;
using Java.Lang;
using System.Net.Http;

namespace PrivoTec.Entity
{
    public class RechargeAmountsJavaObject : Java.Lang.Object
    {
        public string id { get; set; }
        public string monto { get; set; }
    }
}
