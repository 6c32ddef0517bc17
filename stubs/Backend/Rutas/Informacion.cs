// Replaces the services' information area: the stores (sedes) with their place and hours, the
// Wi-Fi zones with their sites, and the survey (Pregúntame) page, which lives under this service.
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasInformacion
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// List of TiendaEntity {idSede, idDepto, nombreDepto, idCiudad, nombreCiudad, nombreSede, direccion, latitud, longitud, lunesViernes, sabado, domingo, ...}.
			app.MapGet("/api/Tiendas", () =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Lista("tiendas").DeepClone());
			});

			// List of ZonaWifiEntity {id, idDepto, ..., idZona, nombreZona, idSitio, nombreSitio, direccion, latitud, longitud}.
			app.MapGet("/api/ZonasWifi", () =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Lista("zonasWifi").DeepClone());
			});

			// PreguntameEntity {url, partitionKey, rowKey}: the survey page's full address on this service.
			app.MapGet("/api/Preguntame", (HttpContext ctx) =>
			{
				lock (estado.Candado)
				{
					if (estado.Datos["preguntame"] is not JsonObject encuesta)
						return Results.NotFound();
					JsonObject respuesta = Estado.Copiar(encuesta, "partitionKey", "rowKey");
					respuesta["url"] = ctx.Request.Scheme + "://" + ctx.Request.Host + "/" + Estado.Texto(encuesta["url"]);
					return Results.Json(respuesta);
				}
			});
		}
	}
}
