// Replaces the services' "mis servicios" and promotions areas: the services of a line (their links
// under this address) and the promotions of a line type.
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasServicios
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// ?linea=number; list of MisServiciosEntity {nombre, imagen, link}.
			app.MapGet("/api/MisServicios", (HttpContext ctx, string linea) =>
			{
				lock (estado.Candado)
				{
					JsonObject l = RutasArmaTuPlan.LineaPropia(estado, ctx, linea);
					if (l == null)
						return Results.NotFound();
					string raiz = ctx.Request.Scheme + "://" + ctx.Request.Host + "/";
					JsonArray servicios = (estado.Datos["misServicios"]?[Estado.Texto(l["numero"])]?.DeepClone() as JsonArray) ?? new JsonArray();
					foreach (JsonNode s in servicios.Where(s => s != null))
						s["link"] = raiz + Estado.Texto(s["link"]);
					return Results.Json(servicios);
				}
			}).ConSesion();

			// ?idTipoLinea=n; list of the promotions' texts.
			app.MapGet("/api/Promociones", (string idTipoLinea) =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Datos["promociones"]?[idTipoLinea ?? ""]?.DeepClone() ?? new JsonArray());
			}).ConSesion();
		}
	}
}
