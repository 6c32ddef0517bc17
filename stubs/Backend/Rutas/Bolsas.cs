// Replaces the services' bundles area: the bundles offered to a line's type, prepaid (and cuenta
// control) purchases against the line's balance, and postpaid purchases added to the line's bill.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasBolsas
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea=numero; BolsaEntity {val_recarga, listadoBolsas}: the bundles on sale for the line's type.
			app.MapGet("/api/Bolsas", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = LineaPropia(estado, ctx, linea);
					if (l == null)
						return Results.NotFound();
					string tipo = Estado.Texto(l["idTipoLinea"]);
					JsonNode[] lista = Ofrecidas(estado, tipo).Where(b => b["soloCombo"] == null && b["inseparables"] == null)
						.Select(b => (JsonNode)ParaLinea(b, tipo)).ToArray();
					return Results.Json(new JsonObject { ["val_recarga"] = Estado.Texto(l["saldo"]), ["listadoBolsas"] = new JsonArray(lista) });
				}
			}).ConSesion();

			// Body: ComprarBolsaEntity {Linea, IdBolsa}. The bundle's own price comes off the balance.
			app.MapPost("/api/ComprarBolsa", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject l = LineaPropia(estado, ctx, Estado.Texto(cuerpo["Linea"]));
					string tipo = Estado.Texto(l?["idTipoLinea"]);
					JsonObject b = Ofrecidas(estado, tipo).FirstOrDefault(x => Estado.Texto(x["idBolsa"]) == Estado.Texto(cuerpo["IdBolsa"]));
					if (b == null || tipo == "1")
						return Results.Json(Estado.Mensaje("BuyBag04", "No se pudo realizar la compra."));
					int precio = Precio(b), saldo = (int)l["saldo"];
					if (saldo < precio)
						return Results.Json(Estado.Mensaje("BuyBag02", "No tienes saldo suficiente para comprar esta bolsa."));
					l["saldo"] = saldo - precio;
					estado.Lista("comprasBolsas").Add(new JsonObject { ["linea"] = Estado.Texto(l["numero"]), ["idBolsa"] = Estado.Texto(b["idBolsa"]), ["valor"] = precio });
					if (b["inseparables"] != null)
						estado.Datos["inseparables"][Estado.Texto(l["numero"])]["habilitado"] = true;
					return Results.Json(Estado.Mensaje("BuyBag01", "Compra exitosa."));
				}
			}).ConSesion();

			// Body: ComprarBolsaEntity {Cedula, Linea, IdBolsa, ProdItemId, PortId}. The bundle's price goes on the line's bill.
			app.MapPost("/api/ComprarBolsaPospago", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject l = LineaPropia(estado, ctx, Estado.Texto(cuerpo["Linea"]));
					JsonObject b = Ofrecidas(estado, "1").FirstOrDefault(x => Estado.Texto(x["idBolsa"]) == Estado.Texto(cuerpo["IdBolsa"])
						&& Estado.Texto(x["prodItemId"]) == Estado.Texto(cuerpo["ProdItemId"]) && Estado.Texto(x["portId"]) == Estado.Texto(cuerpo["PortId"]));
					if (l == null || b == null || Estado.Texto(l["idTipoLinea"]) != "1" || Estado.Texto(cuerpo["Cedula"]) != Seguridad.CedulaActual(ctx))
						return Results.Json(Estado.Mensaje("BuyBag04", "No se pudo realizar la compra."));
					l["factura"]["valor"] = (decimal)l["factura"]["valor"] + Precio(b);
					return Results.Json(Estado.Mensaje("BuyBag03", "Compra exitosa."));
				}
			}).ConSesion();
		}

		/// <summary>The caller's own line with that number, or null.</summary>
		internal static JsonObject LineaPropia(Estado estado, HttpContext ctx, string numero)
		{
			JsonObject l = estado.Linea(numero);
			return l != null && Estado.Texto(l["cedula"]) == Seguridad.CedulaActual(ctx) ? l : null;
		}

		/// <summary>Every bundle sold to that line type (combo-only and inseparables ones included).</summary>
		internal static System.Collections.Generic.IEnumerable<JsonObject> Ofrecidas(Estado estado, string tipo)
		{
			return estado.Lista("bolsas").OfType<JsonObject>().Where(b => ((JsonArray)b["tiposLinea"]).Any(t => Estado.Texto(t) == tipo));
		}

		/// <summary>A MiPrepagoBolsasEntity for a line of that type.</summary>
		internal static JsonObject ParaLinea(JsonObject bolsa, string tipo)
		{
			JsonObject copia = (JsonObject)bolsa.DeepClone();
			copia.Remove("tiposLinea");
			copia["tipoLinea"] = tipo;
			return copia;
		}

		static int Precio(JsonObject bolsa)
		{
			return int.Parse(Estado.Texto(bolsa["precioBolsa"]).Replace("$", "").Replace(".", ""));
		}
	}
}
