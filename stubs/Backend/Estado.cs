// Replaces the services' database: the in-memory state every route reads and changes, seeded from
// data.json (one top-level key per area: "usuarios", "lineas", "menu", "sesion", "mensajes", ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public class Estado
	{
		/// <summary>Routes change the state only while holding this lock.</summary>
		public readonly object Candado = new object();
		public JsonObject Datos;
		private readonly string rutaDatos;

		/// <summary>Issued TokenAuth values and the cédula each one belongs to.</summary>
		private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

		public Estado(string rutaDatos)
		{
			this.rutaDatos = rutaDatos;
			Reiniciar();
		}

		/// <summary>Back to the seed of data.json (the tests start each from it).</summary>
		public void Reiniciar()
		{
			lock (Candado)
				Datos = JsonNode.Parse(File.ReadAllText(rutaDatos)).AsObject();
		}

		public JsonArray Lista(string area)
		{
			if (Datos[area] is JsonArray lista)
				return lista;
			lista = new JsonArray();
			Datos[area] = lista;
			return lista;
		}

		public JsonObject Usuario(string cedula)
		{
			return Lista("usuarios").OfType<JsonObject>().FirstOrDefault(u => Texto(u["cedula"]) == cedula);
		}

		public IEnumerable<JsonObject> LineasDe(string cedula)
		{
			return Lista("lineas").OfType<JsonObject>().Where(l => Texto(l["cedula"]) == cedula);
		}

		/// <summary>The line with that number (dashes ignored), or null.</summary>
		public JsonObject Linea(string numero)
		{
			numero = numero?.Replace("-", string.Empty);
			return Lista("lineas").OfType<JsonObject>().FirstOrDefault(l => Texto(l["numero"]) == numero);
		}

		/// <summary>A new token; bound to the user when there is one, so later calls can send it.</summary>
		public string EmitirToken(string cedula)
		{
			string token = Guid.NewGuid().ToString("N");
			if (cedula != null)
			{
				lock (tokens)
					tokens[token] = cedula;
			}
			return token;
		}

		public string CedulaDeToken(string token)
		{
			if (string.IsNullOrEmpty(token))
				return null;
			lock (tokens)
				return tokens.TryGetValue(token, out string cedula) ? cedula : null;
		}

		/// <summary>The LoginEntity answer: the user's settings and lines, as the app reads them.</summary>
		public JsonObject RespuestaLogin(string cedula, string codigo)
		{
			JsonObject usuario = Usuario(cedula);
			JsonObject settings = Copiar(usuario, "nombre", "apellido", "mail", "direccion", "telefono", "departamentoId", "ciudadId", "metodoEntregaId", "tipoFacturaId", "fechaCorte");
			settings["id"] = cedula;
			JsonArray lineas = new JsonArray(LineasDe(cedula).Select(l => (JsonNode)Copiar(l, "id", "numero", "tipoLinea", "isPrefer", "idCuenta", "idTipoLinea", "idPlan", "descripcionPlan", "fechaCorte")).ToArray());
			return new JsonObject { ["settings"] = settings, ["lineas"] = lineas, ["id_Mensaje"] = codigo, ["login"] = true, ["Usuario"] = cedula };
		}

		public static JsonObject Mensaje(string codigo, string texto)
		{
			return new JsonObject { ["id_Mensaje"] = codigo, ["Mensaje"] = texto };
		}

		public static JsonObject Copiar(JsonObject origen, params string[] claves)
		{
			JsonObject copia = new JsonObject();
			foreach (string clave in claves)
				copia[clave] = origen[clave]?.DeepClone();
			return copia;
		}

		public static string Texto(JsonNode nodo)
		{
			if (nodo is JsonValue valor && valor.TryGetValue(out string texto))
				return texto;
			return nodo?.ToJsonString();
		}

		public static async Task<JsonObject> Cuerpo(HttpRequest request)
		{
			string texto = await new StreamReader(request.Body).ReadToEndAsync();
			try
			{
				return JsonNode.Parse(texto) as JsonObject ?? new JsonObject();
			}
			catch (System.Text.Json.JsonException)
			{
				return new JsonObject();
			}
		}
	}
}
