/*
 * Static helpers shared across the app. They cover regex validation of emails and dates, updating
 * the selected line and the unread-message badge through the local controllers, and device, month
 * and currency formatting. They also download images into bitmaps, check whether the local
 * database exists, append lines to a text log and convert dates into Bogotá time. The helpers keep
 * no state of their own; the line and message ones depend on the login record stored by
 * LoginController.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PrivoTec.ConstantsConfiguration;
using PrivoTec.Entity;
using PrivoTec.Manager;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Util;
using System.Threading.Tasks;
using System.Net.Http;
using System.Reflection;
using System.Linq;
using System.Globalization;
using System.Net;

namespace PrivoTec.Utils
{
    public static class GeneralsFunctions
    {
        public static bool IsValildEmailAddress(string strEmailAddress)
        {
            string patternLenient = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";

            Regex reLenient = new Regex(patternLenient);
            return reLenient.Match(strEmailAddress).Success;
        }

        /// <summary>
        /// Saves the chosen line number on the login record. It then marks the one entry of lineas
        /// that matches on both Numero and Id as selected and saves the whole list for that user.
        /// </summary>
        public static void ActualizarLineaSeleccionada(LoginEntityLocalDB objLogin, MisLineasEntity linea_seleccionada, List<MisLineasEntity> lineas)
        {
            objLogin.LineaSeleccionada = linea_seleccionada.Numero;
            LoginController.Instance.saveLoginLocalDB(objLogin);
            // Select is lazy, so the ToList call is what actually runs the lambda and clears every
            // Seleccionada flag; its result is discarded.
            lineas.Select(c => { c.Seleccionada = false; return c; }).ToList();
            var _lineaSeleccionada = lineas.Where(s => s.Numero == linea_seleccionada.Numero && s.Id == linea_seleccionada.Id).FirstOrDefault();
            // If no entry matches both Numero and Id, FirstOrDefault returns null and this line
            // throws, after the login record has already been saved.
            _lineaSeleccionada.Seleccionada = true;
            MisLineasController.Instance.saveMisLineas(objLogin.Usuario, lineas);
        }

        public static bool IsValidDateFormat(string fecha)
        {
            // Accepts d/m/yyyy with optional leading zeros, days 1–31, months 1–12 and years
            // 1900–2099. The first separator must be '/', while the second may be '/' or '\'. Day
            // and month are not checked against each other, so "31/02/2020" passes.
            string pattern = "^(0?[1-9]|[12][0-9]|3[01])[\\/](0?[1-9]|1[012])[/\\\\/](19|20)\\d{2}$";
            Regex reg = new Regex(pattern);
            return reg.Match(fecha).Success;
        }

        public static String numMensajeOpcionMenuMensajes()
        {
            LoginEntityLocalDB objLogin = LoginController.Instance.getLoginLocalDB();
            if (objLogin != null)
            {
                // Messages are counted for the selected line with every dash removed, so "12-34"
                // is queried as "1234".
                int numMensajes = MensajesController.Instance.getNoMensajesSinLeer(objLogin.LineaSeleccionada.Replace("-", string.Empty));
                // A count above the limit is shown as "(limit+)", while a count equal to the limit
                // is shown exactly.
                if (numMensajes > ConstantsConfigurationList.maxMenssagesToDisplay)
                    return "(" + ConstantsConfigurationList.maxMenssagesToDisplay.ToString() + "+)";
                else
                    return "(" + numMensajes.ToString() + ")";
            }
            else
            {
                return "(0)";
            }
        }

        public static String getDeviceName()
        {
            String manufacturer = Android.OS.Build.Manufacturer;
            String model = Android.OS.Build.Model;
            // Avoids repeating the maker when the model already begins with it. Manufacturer
            // "Maker" with model "Maker Z1" gives "Maker Z1", and with model "Z1" it also gives
            // "Maker Z1".
            if (model.StartsWith(manufacturer))
            {
                return model;
            }
            else
            {
                return manufacturer + " " + model;
            }
        }

        public static String getFullMonthName(String date)
        {
            // Reads the day from characters 0–1, the month from 3–4 and a two-digit year from 6–7.
            // For example, "15/03/24" builds 15 March of year 24 and returns the Spanish month
            // name "marzo". Strings shorter than 8 characters throw.
            return (new DateTime(Convert.ToInt32(date.Substring(6, 2)), Convert.ToInt32(date.Substring(3, 2)), Convert.ToInt32(date.Substring(0, 2)))).ToString("MMMM", System.Globalization.CultureInfo.CreateSpecificCulture("es"));
        }


        public static Android.Graphics.Bitmap GetImageBitmapFromUrl(string url)
        {
            Android.Graphics.Bitmap imageBitmap = null;

            try
            {
                // Blocks the calling thread until the download ends. Exceptions are logged and
                // produce null. An empty body also gives null, and bytes that are not an image
                // make DecodeByteArray return null.
                using (var webClient = new WebClient())
                {
                    var imageBytes = webClient.DownloadData(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                return imageBitmap;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error(typeof(GeneralsFunctions).ToString(), " Method:" + MethodBase.GetCurrentMethod().Name, ex.Message);
                return null;
            }

        }

        public async static Task<Android.Graphics.Bitmap> GetImageBitmapFromUrlAsync(string url)
        {
            Android.Graphics.Bitmap imageBitmap = null;

            try
            {
                using (var webClient = new WebClient())
                {
                    var imageBytes = await webClient.DownloadDataTaskAsync(url);
                    if (imageBytes != null && imageBytes.Length > 0)
                    {
                        imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    }
                }
                return imageBitmap;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error(typeof(GeneralsFunctions).ToString(), " Method:" + MethodBase.GetCurrentMethod().Name, ex.Message);
                return null;
            }

        }

        public static Boolean validExistsDatabase()
        {
            String strNameDatabase = ConstantsConfigurationList.DATABASE_LOCAL_NAME;
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments); // Documents folder
            var path = System.IO.Path.Combine(documentsPath, strNameDatabase + ".db3");
            if (System.IO.File.Exists(path))
            {
                return true;
            }

            return false;
        }

        public static String convertToMoney(String strValor)
        {
            decimal decValor = 0;
            if (!String.IsNullOrEmpty(strValor))
            {
                // Strips "$", "," and "." so both separator styles collapse into one integer. For
                // example, "$1.500" and "1,500" both become 1500, and "12.50" becomes 1250 because
                // its decimal point is dropped too.
                strValor = strValor.Replace("$", string.Empty);
                //Quitamos las comas que existan
                if (strValor.Length > 0)
                {
                    strValor = strValor.Replace(",", string.Empty);
                }
                //Quitamos los puntos que existan
                if (strValor.Length > 0)
                {
                    // Whatever remains goes straight to Convert.ToDecimal. Leftover letters, or an
                    // empty string from an input like "$", throw a FormatException.
                    strValor = strValor.Replace(".", string.Empty);
                }

                //Transformamos a decimal
                decValor = Convert.ToDecimal(strValor);

                //Verificamos si el tamaño es mayor a 3
                if (decValor.ToString().Length > 3)
                {
                    // Values of four or more characters get grouping: the "," in the format
                    // inserts the current culture's group separator, and any comma is then turned
                    // into ".". So 1500 gives "$1.500" and 1234567 gives "$1.234.567", while 12
                    // gives "$12".
                    var format = "0,000";
                    return "$" + decValor.ToString(format).Replace(",", ".");
                }
                else
                {
                    return "$" + decValor.ToString();
                }

            }

            return String.Empty;
        }

        /// <summary>
        ///  Metodo para escribir los datos de nuestra applicación en un archivo txt
        /// </summary>
        /// <param name="linea">linea de texto que va a ser escrita</param>
        public static void WriteLog(String linea)
        {
            var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments); // Documents folder
            var path = System.IO.Path.Combine(documentsPath, ConstantsConfigurationList.txtLogName); // combines two strings into a path
            // StreamWriter(path, true) appends, so the log keeps every line written.
            using (var streamWriter = new System.IO.StreamWriter(path, true))
            {
                // Only the write is guarded. Failing to open or create the file happens outside
                // the try and propagates to the caller.
                try
                {
                    Log.Debug("devname_LogSELNORIAApp2", linea);
                    streamWriter.WriteLine(linea);
                }
                catch (Exception ex)
                {
                    Log.Error("devname_LogSELNORIAApp2", "Error=" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Convertir a fecha hora de Colombia
        /// </summary>
        public static DateTime FechaHoraColombia(String strFecha)
        {
            DateTime dateFecha;
            if (!string.IsNullOrEmpty(strFecha))
            {
                try
                {
                    // First tries the text reversed character by character, joined, with a
                    // midnight time added. If that parse throws, the catch reads the original text
                    // as dd/MM/yyyy by position.
                    dateFecha = System.Convert.ToDateTime(string.Join("", strFecha.Reverse()) + " 00:00:00");
                }
                catch (Exception)
                {
                    // Positional fallback: "15/03/2024" gives year 2024, month 3, day 15. Strings
                    // shorter than 10 characters throw here, outside any handler.
                    dateFecha = new DateTime(Convert.ToInt32(strFecha.Substring(6, 4)), Convert.ToInt32(strFecha.Substring(3, 2)), Convert.ToInt32(strFecha.Substring(0, 2)));
                }
            }
            else
            {
                dateFecha = DateTime.Now;
            }

            // ToUniversalTime treats the unspecified-kind date as device-local, so the result is
            // that local midnight expressed in Bogotá time (UTC−5). For example, on a device at
            // UTC+1, 15/03 00:00 becomes 14/03 18:00.
            TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("America/Bogota");
            return TimeZoneInfo.ConvertTimeFromUtc(dateFecha.ToUniversalTime(), timeZoneInfo);
            
        }
    }
}
