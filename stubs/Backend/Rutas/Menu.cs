// Replaces the services' navigation-menu table: the drawer items of every line type.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasMenu
	{
		public static void Map(WebApplication app, Estado estado)
		{
			// List of MenuNavegacionEntity {id, nitem, orden, imagen, idTipoCuenta}.
			app.MapGet("/api/MenuNavegacion", () =>
			{
				lock (estado.Candado)
					return Results.Json(estado.Lista("menu").DeepClone());
			}).ConSesion();
		}
	}
}
