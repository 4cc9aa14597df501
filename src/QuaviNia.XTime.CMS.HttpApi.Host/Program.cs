/*
 * Starts the CMS host with a SQLite-backed CMSDbContext from the Default connection string, the
 * application module and controllers, and a schema created at startup if absent. Every request
 * passes through an error middleware before it reaches the controllers.
 */
using Microsoft.EntityFrameworkCore;
using QuaviNia.XTime.CMS;
using QuaviNia.XTime.CMS.EntityFrameworkCore;
using QuaviNia.XTime.CMS.Exceptions;
using Volo.Abp.Domain.Entities;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddDbContext<CMSDbContext>((provider, options) =>
    options.UseSqlite(provider.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
builder.Services.AddApplication<CMSHttpApiHostModule>();
builder.Services.AddControllers();

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<CMSDbContext>().Database.EnsureCreated();
}

app.Use(async (context, next) =>
{
    try
    {
        await next(context);
    }
    catch (Exception ex)
    {
        // Both not-found exception types answer 404 and any other exception answers 500, each with
        // a JSON error message.
        context.Response.StatusCode = ex is DataNotExistsErrorException or EntityNotFoundException
            ? StatusCodes.Status404NotFound
            : StatusCodes.Status500InternalServerError;
        await context.Response.WriteAsJsonAsync(new { error = ex.Message });
    }
});
app.MapControllers();
app.Run();

public partial class Program
{
}
