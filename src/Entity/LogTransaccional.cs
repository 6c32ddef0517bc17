/*
 * Builds the body of a transactional log. TRANSACCIONES holds the transaction type texts.
 * LogTransaccionalRootObject wraps one request body whose Atributos list starts empty. Creating
 * the root stamps Fecha_Inicio with the current UTC time as text, and finalizarTransaccion stamps
 * Fecha_Fin when the transaction ends.
 */
using System;

using System.Collections.Generic;

namespace PrivoTec.Entity
{
	public class TRANSACCIONES
	{
		public static string FIND_TOKEN_REDES_SOCIALES = "Consulta token de red social";
		public static string SMS_REDES_SOCIALES = "Enviar SMS de autenticación por red social";
		public static string VERIFY_SMS_REDES_SOCIALES = "Verificar SMS de autenticación por red social";
		public static string LOGIN = "Autenticación";
	}

	public class LogTransaccionalAtributo
	{
		public string name { get; set; }
		public string value { get; set; }
	}

	public class LogTransaccionalWSRequestBody
	{
		public string Identificador_Peticion { get; set; }
		public string Tipo_Documento { get; set; }
		public string Numero_Identificacion { get; set; }
		public string Tipo_Transaccion { get; set; }
		public string Fecha_Inicio { get; set; }
		public string Fecha_Fin { get; set; }
		public string Numero_Conexion { get; set; }
		public string Estado_Transaccion { get; set; }
		public string Sistema_Origen { get; set; }
		public List<LogTransaccionalAtributo> Atributos { get; set; }

		/// <summary>
		///	Constructor de un log transaccional.
		/// </summary>
		public LogTransaccionalWSRequestBody()
		{
			Atributos = new List<LogTransaccionalAtributo>();
			// DateTime.ToString uses the current culture's format, so the date text depends on
			// device settings.
			Fecha_Inicio = DateTime.UtcNow.ToString();
		}
	}
	
	public class LogTransaccionalRootObject
	{
		public LogTransaccionalWSRequestBody WSRequestBody { get; set; }

		public LogTransaccionalRootObject()
		{
			WSRequestBody = new LogTransaccionalWSRequestBody();
			// Overwrites the start time the body's constructor has just set, so Fecha_Inicio
			// reflects when the root was created.
			WSRequestBody.Fecha_Inicio = DateTime.UtcNow.ToString();
		}

		public void finalizarTransaccion()
		{
			WSRequestBody.Fecha_Fin = DateTime.UtcNow.ToString();
		}
	}
}
