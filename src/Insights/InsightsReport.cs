/*
 * Sends warning-severity reports to Xamarin Insights. Each overload adds the local time to the
 * caller's dictionary, wraps an exception in an AggregateException, throws it and reports the
 * caught exception, so the report carries a stack trace. The overloads differ only in the inner
 * exception: a fixed message, a caller-given message, or a caller-supplied exception.
 */
using System;
using System.Collections.Generic;
using Xamarin;

namespace PrivoTec.Insights
{
    class InsightsReport
    {



        /// <summary>
        /// Envia reporte warning a insight
        /// </summary>
        /// <param name="data"></param>
        public static void WarningReport(Dictionary<string, string> data)
        {
            Exception warning = null;
            try
            {
                warning = new Exception("WarningLog");
                // Dictionary.Add throws ArgumentException if this key is already present, for
                // example when the same dictionary is passed in twice; that exception is caught
                // and reported in place of the warning.
                data.Add("warning-local-time", DateTime.Now.ToString());
                throw new AggregateException(warning);
            }
            catch (Exception e)
            {
                Xamarin.Insights.Report(e, data, Xamarin.Insights.Severity.Warning);
            }
        }

        /// <summary>
        /// envia reporte warning a insight con un mensaje personalizado
        /// </summary>
        /// <param name="namelog"></param>
        /// <param name="data"></param>
        public static void WarningReport(String namelog, Dictionary<string, string> data)
        {
            Exception warning = null;
            try
            {
                warning = new Exception(namelog);
                data.Add("warning-local-time", DateTime.Now.ToString());
                throw new AggregateException(warning);
            }
            catch (Exception e)
            {
                Xamarin.Insights.Report(e, data, Xamarin.Insights.Severity.Warning);
            }
        }

        /// <summary>
        /// envia reporte warning a insight con aun excpecion personalizado
        /// </summary>
        /// <param name="_exception"></param>
        /// <param name="data"></param>
        public static void WarningReport(Exception _exception, Dictionary<string, string> data)
        {
            Exception warning = _exception;
            try
            {
                data.Add("warning-local-time", DateTime.Now.ToString());
                // The caller's exception is kept as the inner exception. If it is null, the
                // AggregateException constructor throws instead, and that exception is reported.
                throw new AggregateException(warning);
            }
            catch (Exception e)
            {
                Xamarin.Insights.Report(e, data, Xamarin.Insights.Severity.Warning);
            }
        }
    }
}
