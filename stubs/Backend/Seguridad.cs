// Replaces the services' transport security: every answer carries a new TokenAuth and
// X-FINGERPRINT pair, and session routes accept only a TokenAuth this backend issued.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class Seguridad
	{
		/// <summary>HttpContext.Items key of the signed-in cédula (set from the token or by a login).</summary>
		public const string Usuario = "usuario";

		public static void Usar(WebApplication app, Estado estado)
		{
			app.Use(async (HttpContext ctx, RequestDelegate next) =>
			{
				// The app sends the token as a header or as a query parameter.
				string token = ctx.Request.Headers["TokenAuth"].FirstOrDefault() ?? ctx.Request.Query["TokenAuth"].FirstOrDefault();
				string cedula = estado.CedulaDeToken(token);
				if (cedula != null)
					ctx.Items[Usuario] = cedula;

				ctx.Response.OnStarting(() =>
				{
					ctx.Response.Headers["TokenAuth"] = estado.EmitirToken(ctx.Items[Usuario] as string);
					ctx.Response.Headers["X-FINGERPRINT"] = System.Guid.NewGuid().ToString("N");
					return Task.CompletedTask;
				});
				await next(ctx);
			});
		}

		/// <summary>The route answers 401 unless the call carries a token issued to a user.</summary>
		public static RouteHandlerBuilder ConSesion(this RouteHandlerBuilder ruta)
		{
			return ruta.AddEndpointFilter(async (contexto, siguiente) =>
				contexto.HttpContext.Items[Usuario] == null ? Results.Unauthorized() : await siguiente(contexto));
		}

		public static string CedulaActual(HttpContext ctx)
		{
			return ctx.Items[Usuario] as string;
		}
	}
}
