/*
 * Sets up an ASP.NET Core host that registers CORS and gRPC, then builds a pipeline of routing,
 * CORS and endpoints. Two gRPC services are exposed, plus two GET routes: one answers with a fixed
 * version string, the other runs a registry-based protocol check and reports its outcome as JSON.
 */
using Grpc.AspNetCore.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Classe = MyException.FW.Classe;
using MyInstaller.Engine.Helper;

public sealed class Startup
{
    public void ConfigureServices(IServiceCollection services)
    {
        services.AddCors();

        services.AddGrpc(options =>
        {
        });
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        if (env.IsDevelopment())
        {
            app.UseDeveloperExceptionPage();
        }

        // Routing has to run before CORS and endpoints so that the CORS middleware sees the
        // matched endpoint.
        app.UseRouting();

        app.UseCors(builder =>
        {
        });

        app.UseEndpoints(endpoints =>
        {
            endpoints.MapGrpcService<UpdaterManagerServiceImpl>();
            endpoints.MapGrpcService<UpdaterGrpcService>();

            endpoints.MapGet("/detectinstalled", async context =>
            {
                await context.Response.WriteAsync("MesUpdates 2.8.41.8843");
            });

            endpoints.MapGet("/detectimmaterialinstalled", async context =>
            {
                Classe.RetourAvecErreur<bool> resultat = RegistryHelper.DetectProtocolInstallation();
                // A failed check gives status 500 rather than a false result.
                context.Response.StatusCode = resultat.IsOperationReussie ? StatusCodes.Status200OK : StatusCodes.Status500InternalServerError;
                string? messageRetour = resultat.IsOperationReussie ? resultat.Retour.ToString() : resultat.MessageErreur;
                // If the message is null, the response carries only the status code and an empty
                // body.
                if (messageRetour is not null)
                {
                    await context.Response.WriteAsJsonAsync(messageRetour);
                }
            });
        });
    }
}
