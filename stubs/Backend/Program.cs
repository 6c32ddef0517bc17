// Replaces the app's web services (its mobile-app API): starts the in-memory replacement on
// loopback and maps each area's routes under /api/{name}.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Backend
{
	public static class Program
	{
		public const string UrlPorDefecto = "http://127.0.0.1:5080";

		/// <summary>The state of the last backend started.</summary>
		public static Estado Estado { get; private set; }

		/// <summary>dotnet run --project stubs/Backend [-- --urls http://127.0.0.1:PORT]</summary>
		public static void Main(string[] args)
		{
			WebApplication app = Start(UrlPorDefecto, args);
			Console.WriteLine("Backend escuchando en " + string.Join(", ", app.Urls));
			app.WaitForShutdown();
		}

		/// <summary>
		/// Starts the backend on <paramref name="url"/> (a "--urls" argument wins) with its state
		/// seeded from data.json beside the assembly, and returns the running application.
		/// </summary>
		public static WebApplication Start(string url, string[] args = null)
		{
			WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(args ?? new string[0]);
			if (string.IsNullOrEmpty(builder.Configuration["urls"]))
				builder.WebHost.UseUrls(url);
			builder.Logging.ClearProviders();
			// Answers keep the exact JSON names of the app's entities.
			builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);

			WebApplication app = builder.Build();
			Estado estado = Estado = new Estado(Path.Combine(AppContext.BaseDirectory, "data.json"));
			Seguridad.Usar(app, estado);

			// One file per area; each maps its own routes.
			RutasLogin.Map(app, estado);
			RutasMenu.Map(app, estado);
			RutasMensajes.Map(app, estado);
			RutasRedesSociales.Map(app, estado);
			RutasArmaTuPlan.Map(app, estado);
			RutasServicios.Map(app, estado);
			RutasInformacion.Map(app, estado);
			RutasRecargas.Map(app, estado);
			RutasPasaSaldo.Map(app, estado);
			RutasConsumo.Map(app, estado);
			RutasRoaming.Map(app, estado);
			RutasPrePlanes.Map(app, estado);
			RutasRegistro.Map(app, estado);
			RutasBolsas.Map(app, estado);
			RutasInseparables.Map(app, estado);
			RutasMiCuenta.Map(app, estado);
			RutasRestablecerPassword.Map(app, estado);
			RutasGoogleToken.Map(app);

			app.Start();
			return app;
		}
	}
}
