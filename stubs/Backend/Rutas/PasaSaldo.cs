// Replaces the services' pass-balance area: moves balance from one of the caller's lines to
// another existing line when the origin holds the amount.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasPasaSaldo
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// Body: PasaSaldoEntity {valor, lineaOrigen, lineaDestino}; answer: MensajesAppEntity.
			app.MapPost("/api/PasarSaldo", async (HttpContext ctx) =>
			{
				JsonObject cuerpo = await Estado.Cuerpo(ctx.Request);
				lock (estado.Candado)
				{
					JsonObject origen = estado.Linea(Estado.Texto(cuerpo["lineaOrigen"]));
					JsonObject destino = estado.Linea(Estado.Texto(cuerpo["lineaDestino"]));
					if (origen == null || Estado.Texto(origen["cedula"]) != Seguridad.CedulaActual(ctx) || destino == null || destino == origen)
						return Results.Json(Estado.Mensaje("PassBalance01", "La línea destino no es válida."));
					if (!long.TryParse(Estado.Texto(cuerpo["valor"]), out long valor) || valor <= 0)
						return Results.Json(Estado.Mensaje("PassBalance01", "El valor no es válido."));
					if ((long)origen["saldo"] < valor)
						return Results.Json(Estado.Mensaje("PassBalance02", "No tienes saldo suficiente para pasar $" + valor + "."));
					origen["saldo"] = (long)origen["saldo"] - valor;
					destino["saldo"] = (long)destino["saldo"] + valor;
					return Results.Json(Estado.Mensaje("PassBalance00", "Pasaste $" + valor + " a la línea " + Estado.Texto(destino["numero"]) + ". Tu saldo es $" + origen["saldo"] + "."));
				}
			}).ConSesion();
		}
	}
}
