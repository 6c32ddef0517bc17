// Replaces the services' roaming area: the bundles, rates and information offered to a line, and
// the purchase of a bundle for some dates, paid from the balance (prepaid, cuenta control) or
// charged to the bill (postpaid).
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasRoaming
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea=; BolsaRoamingEntity {bolsas, detalles, tarifas, val_recarga}.
			app.MapGet("/api/BolsasRoaming", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = estado.Linea(linea);
					if (l == null || Estado.Texto(l["cedula"]) != Seguridad.CedulaActual(ctx))
						return Results.NotFound();
					return Results.Json(new JsonObject { ["bolsas"] = estado.Lista("bolsasRoaming").DeepClone(), ["detalles"] = estado.Lista("detallesRoaming").DeepClone(),
						["tarifas"] = estado.Lista("tarifasRoaming").DeepClone(), ["val_recarga"] = Estado.Texto(l["saldo"]) });
				}
			}).ConSesion();

			// Body: ComprarBolsaRoamingEntity. resultadoAccion Roaming2 when bought, Roaming1 for wrong
			// dates, Roaming3 when the balance does not cover the price.
			app.MapPost("/api/ComprarBolsaRoaming", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject l = estado.Linea(Estado.Texto(cuerpo["Linea"]));
					JsonObject bolsa = estado.Lista("bolsasRoaming").OfType<JsonObject>().FirstOrDefault(b => Estado.Texto(b["ProductId"]) == Estado.Texto(cuerpo["ProductId"]));
					if (l == null || bolsa == null || Estado.Texto(l["cedula"]) != Seguridad.CedulaActual(ctx))
						return Results.NotFound();
					string codigo = "Roaming2";
					bool promocional = string.Equals(Estado.Texto(bolsa["Promocional"]), "si", StringComparison.OrdinalIgnoreCase);
					if (!DateTime.TryParseExact(Estado.Texto(cuerpo["FechaInicio"]), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime inicio)
						|| !DateTime.TryParseExact(Estado.Texto(cuerpo["FechaFin"]), "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fin)
						|| inicio < DateTime.Today || fin < inicio
						|| promocional && fin > DateTime.ParseExact(Estado.Texto(bolsa["FechaFin"]), "MM/dd/yyyy", CultureInfo.InvariantCulture))
						codigo = "Roaming1";
					else if (Estado.Texto(l["idTipoLinea"]) == "1")
						l["factura"]["valor"] = (decimal)l["factura"]["valor"] + (decimal)bolsa["Precio"];
					else if ((decimal)l["saldo"] < (decimal)bolsa["Precio"])
						codigo = "Roaming3";
					else
						l["saldo"] = (decimal)l["saldo"] - (decimal)bolsa["Precio"];
					if (codigo == "Roaming2")
						estado.Lista("comprasRoaming").Add(new JsonObject { ["linea"] = Estado.Texto(l["numero"]), ["ProductId"] = Estado.Texto(bolsa["ProductId"]),
							["FechaInicio"] = Estado.Texto(cuerpo["FechaInicio"]), ["FechaFin"] = Estado.Texto(cuerpo["FechaFin"]), ["Precio"] = bolsa["Precio"].DeepClone() });
					return Results.Json(new JsonObject { ["resultadoAccion"] = codigo, ["val_recarga"] = Estado.Texto(l["saldo"]) });
				}
			}).ConSesion();
		}
	}
}
