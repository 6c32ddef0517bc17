// Replaces the services' favourite-numbers ("inseparables") area: the numbers stored per line,
// saving a new one and changing one (its cost taken from the balance when the line's entry has one).
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	/// <summary>
	/// Serves GET and POST /api/Inseparables for the caller's own line, holding estado.Candado
	/// throughout. POST accepts a new number only when it has ten digits, starts with 3, and is
	/// neither the line itself nor already listed. Action 1 adds it below the maximum; action 2
	/// replaces an existing number and charges costoCambio from the balance.
	/// </summary>
	public static class RutasInseparables
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea=numero; InseparablesEntity, with the inseparables bundle on sale for prepaid lines.
			app.MapGet("/api/Inseparables", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = RutasBolsas.LineaPropia(estado, ctx, linea);
					JsonObject ins = l == null ? null : estado.Datos["inseparables"]?[Estado.Texto(l["numero"])] as JsonObject;
					if (ins == null)
						return Results.NotFound();
					string tipo = Estado.Texto(l["idTipoLinea"]);
					JsonNode[] bolsas = RutasBolsas.Ofrecidas(estado, tipo).Where(b => b["inseparables"] != null).Select(b => (JsonNode)RutasBolsas.ParaLinea(b, tipo)).ToArray();
					return Results.Json(new JsonObject
					{
						["numeroInseparables"] = Estado.Texto(ins["maximo"]),
						["linea"] = Estado.Texto(l["numero"]),
						["plan"] = Estado.Texto(l["plan"]?["nombre"]),
						["val_Recarga"] = Estado.Texto(l["saldo"]),
						["listInseparables"] = new JsonArray(ins["numeros"].AsArray().Select(n => (JsonNode)new JsonObject { ["numero"] = Estado.Texto(n) }).ToArray()),
						["listadoBolsas"] = new JsonArray(bolsas),
						["isHabilitado"] = (bool)ins["habilitado"],
						["costoCambio"] = Estado.Texto(ins["costoCambio"])
					});
				}
			}).ConSesion();

			// Body: InseparableSaveUpdateEntity. TipoAccion 1 adds NumeroNuevo, 2 replaces NumeroAnterior with it.
			app.MapPost("/api/Inseparables", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject l = RutasBolsas.LineaPropia(estado, ctx, Estado.Texto(cuerpo["NumeroSuscriptor"]));
					JsonObject ins = l == null ? null : estado.Datos["inseparables"]?[Estado.Texto(l["numero"])] as JsonObject;
					JsonObject rechazo = Estado.Mensaje("UpdatePreferedNumbers02", "No se pudo inscribir o cambiar el número.");
					if (ins == null)
						return Results.Json(rechazo);
					JsonArray numeros = ins["numeros"].AsArray();
					string nuevo = Estado.Texto(cuerpo["NumeroNuevo"]) ?? "";
					bool valido = (bool)ins["habilitado"] && nuevo.Length == 10 && nuevo.StartsWith("3") && nuevo.All(char.IsDigit)
						&& nuevo != Estado.Texto(l["numero"]) && !numeros.Any(n => Estado.Texto(n) == nuevo);
					string accion = Estado.Texto(cuerpo["TipoAccion"]);
					if (accion == "1" && valido && numeros.Count < (int)ins["maximo"])
						numeros.Add(nuevo);
					else if (accion == "2" && valido)
					{
						JsonNode anterior = numeros.FirstOrDefault(n => Estado.Texto(n) == Estado.Texto(cuerpo["NumeroAnterior"]));
						if (anterior == null)
							return Results.Json(rechazo);
						int costo = (int)ins["costoCambio"], saldo = (int)l["saldo"];
						if (saldo < costo)
							return Results.Json(Estado.Mensaje("UpdatePreferedNumbers03", "Saldo insuficiente para el cambio."));
						l["saldo"] = saldo - costo;
						numeros[numeros.IndexOf(anterior)] = nuevo;
					}
					else
						return Results.Json(rechazo);
					return Results.Json(Estado.Mensaje("UpdatePreferedNumbers01", "Inseparables actualizados."));
				}
			}).ConSesion();
		}
	}
}
