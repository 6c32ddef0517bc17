// Stands in for Google's OAuth 2.0 server that the login screen's Google button signs in through
// (not the app's services): it issues the code that Google's sign-in page hands to the
// redirect_uri (asked by the WebView stand-in once the device user signs in) and is the token
// endpoint that the app's GooglePlusWebClient exchanges that code at (PRIVOTEC_GOOGLE_TOKEN).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
	public static class RutasGoogleToken
	{
		public static void Map(WebApplication app)
		{
			// Codes issued and not yet exchanged, with the client and redirect_uri they were issued to.
			Dictionary<string, string> codigos = new Dictionary<string, string>();

			// Form post. response_type=code (the signed-in sign-in page): {"code": fresh}, with a
			// slash as Google's codes have, so the redirect carries it percent-encoded.
			// grant_type=authorization_code with a code issued here to the same client and
			// redirect_uri, once: {"access_token": fresh}; any other code: 400 invalid_grant.
			app.MapPost("/oauth2/v4/token", async (HttpContext ctx) =>
			{
				IFormCollection form = await ctx.Request.ReadFormAsync();
				string cliente = form["client_id"] + " " + form["redirect_uri"];
				string recibido = form["code"];
				lock (codigos)
				{
					if (form["response_type"] == "code")
					{
						string codigo = "4/" + Guid.NewGuid().ToString("N");
						codigos[codigo] = cliente;
						return Results.Json(new JsonObject { ["code"] = codigo });
					}
					if (form["grant_type"] != "authorization_code" || !codigos.TryGetValue(recibido, out string emitido) || emitido != cliente)
						return Results.Json(new JsonObject { ["error"] = "invalid_grant" }, statusCode: StatusCodes.Status400BadRequest);
					codigos.Remove(recibido);
					return Results.Json(new JsonObject { ["access_token"] = Guid.NewGuid().ToString("N"), ["token_type"] = "Bearer" });
				}
			});
		}
	}
}
