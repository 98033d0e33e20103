// Stand-in for the stock server that the app calls over HTTP: articles and branches come from
// data.json beside it; the counts posted are kept in memory while it runs.
using System.Text.Json;
using System.Text.Json.Serialization;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(options =>
{
    options.SerializerOptions.PropertyNamingPolicy = null;
    options.SerializerOptions.NumberHandling = JsonNumberHandling.AllowReadingFromString;
});
var app = builder.Build();
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var counts = new List<Linea>();

// A page's lines, one a barcode, with the quantity counted for it.
List<Detalle> Lines(int numeroPagina, string codigoBarra = null)
{
    lock (counts)
        return counts.Where(l => l.NumeroPagina == numeroPagina && (codigoBarra == null || l.CodigoBarra == codigoBarra))
            .GroupBy(l => l.CodigoBarra)
            .Select(g => new Detalle(g.Key, data.Articulos.First(a => a.CodigoBarra == g.Key).Nombre, g.Sum(l => l.Cantidad)))
            .ToList();
}

app.MapGet("/api/Sucursales", () => data.Sucursales);
app.MapGet("/api/Articulo/{codigo}", (string codigo) => data.Articulos.Where(a => a.CodigoBarra == codigo));
app.MapPost("/api/TomaFisica", (Linea linea) =>
{
    if (!data.Articulos.Any(a => a.CodigoBarra == linea.CodigoBarra))
        return -1;
    lock (counts)
    {
        counts.Add(linea);
        return counts.Count;
    }
});
app.MapGet("/api/TomaFisica/byParameters", (int numeroPagina, string codigoBarra) => Lines(numeroPagina, codigoBarra));
app.MapGet("/api/TomaFisica/{numeroPagina:int}", (int numeroPagina) => Lines(numeroPagina));
app.MapGet("/api/TomaFisica", () =>
{
    lock (counts)
        return counts.GroupBy(l => l.NumeroPagina).Select(g => new { NumeroPagina = g.Key, g.Last().Observacion }).ToList();
});
app.Run();

record Articulo(string CodigoBarra, string Nombre, decimal Existencia);
record Sucursal(string Nombre);
record Data(List<Sucursal> Sucursales, List<Articulo> Articulos);
record Linea(int NumeroPagina, string CodigoBarra, string Observacion, int Cantidad, DateTime Fecha, string Usuario);
record Detalle(string CodigoBarra, string Nombre, int Cantidad);
