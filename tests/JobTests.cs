using Xunit;

public class JobTests
{
    /// <summary>
    /// Barcodes that the server's data.json has to list; the names and stock asserted below belong
    /// to them.
    /// </summary>
    const string Camisa = "7501000000011", Pantalon = "7501000000028";

    [Fact]
    public void StartsOnTheShellWithItsFourPages()
    {
        var screen = new App().Do("go Inventario");
        Assert.Contains("== Inventario ==", screen);
        Assert.Contains("shell: Toma física | Inventario | Parámetro(s) | Acerca de", screen);
    }

    [Fact]
    public void ParameterTestedAndSavedReachesTheOtherPagesAndLasts()
    {
        var app = App.Saved();
        // The saved address appears on Toma física, and a restarted App, which keeps the same data
        // folder, reads it back into the URL field.
        Assert.Contains("Servidor:\n" + App.Server + "\n", app.Do("go Toma física"));
        Assert.Contains("[URL: 192.168.10.10:8000: " + App.Server + "]", new App(restart: true).Do("go Parámetro(s)"));
    }

    [Fact]
    public void ParameterFailedTestSavesNothing()
    {
        var app = new App();
        var screen = app.Do("go Parámetro(s)", "type URL = " + App.FreeAddress(), "tap Testear");
        Assert.Contains("No se pudo conectar.", screen);
        // Guardar leaves the page open because the failed test left saving disabled; after
        // Cancelar, Toma física prints an empty server line.
        Assert.Contains("== Parámetro(s) ==", app.Do("tap Guardar"));
        Assert.Contains("Servidor:\ntoolbar:", app.Do("tap Cancelar", "go Toma física"));
    }

    [Fact]
    public void InventarioShowsTheArticleOrSaysItIsUnknown()
    {
        var app = App.Saved();
        var screen = app.Do("go Inventario", "type Código = " + Pantalon, "enter Código");
        Assert.Contains("Pantalón negro talla 32\nExistencia:\n12\n", screen);
        screen = app.Do("type Código = 0000", "enter Código");
        // The audio line prints before the alert, so the sound plays first.
        Assert.Contains("♪ no-valido.mp3\n! Información: Código no existe\n", screen);
        Assert.Contains("Inserte código", screen);
    }

    [Fact]
    public void TomaFisicaCountsOneUnitAScan()
    {
        var app = App.Saved();
        var screen = app.Do("go Toma física", "type Página = 101", "type Observación = pasillo A",
            "type Código = " + Camisa, "enter Código", "type Código = " + Camisa, "enter Código");
        Assert.Contains("Camisa azul talla M\nCantidad:\n2\n", screen);
        screen = app.Do("type Código = 0000", "enter Código");
        Assert.Contains("♪ no-valido.mp3\n! Información: Código no existe.\n", screen);
        screen = app.Do("tap delete");
        Assert.Contains("[Página: ]\n[Observación: ]\n[Código de barra: ]\n(Ver detalle)", screen);
    }

    [Theory]
    [InlineData("", Camisa, "Debe insertar página.")]
    [InlineData("abc", Camisa, "La página debe ser valor numérico válido.")]
    [InlineData("50001", Camisa, "No puede haber página mayor a 50000.")]
    [InlineData("102", "", "Debe insertar código de barra.")]
    public void TomaFisicaChecksTheFormAndPostsNothing(string pagina, string codigo, string warning)
    {
        var app = App.Saved();
        var screen = app.Do("go Toma física", "type Página = " + pagina, "type Código = " + codigo, "enter Código");
        // Only alert and sound lines are kept, so exactly one warning and no sound must appear;
        // for example, page 50001 exceeds the 50000 limit.
        Assert.Equal(new[] { "! Advertencia: " + warning }, screen.Split('\n').Where(line => line.StartsWith('!') || line.StartsWith('♪')));
    }

    [Fact]
    public void TomaFisicaWithoutServerWarns()
    {
        // A fresh App starts on Toma física with no saved address, so entering a code only warns.
        var screen = new App().Do("type Página = 1", "type Código = " + Camisa, "enter Código");
        Assert.Contains("! Advertencia: No hay servidor configurado.", screen);
    }

    [Fact]
    public void CatalogoListsFiltersAndTakesAPageBack()
    {
        var app = App.Saved();
        app.Do("go Toma física", "type Página = 201", "type Observación = pasillo C", "type Código = " + Camisa, "enter Código",
            "type Página = 202", "type Observación = pasillo D", "type Código = " + Camisa, "enter Código");
        // Each page is listed once with its observation, as the server groups the counts by page.
        var screen = app.Do("tap Search");
        Assert.Contains("201 | pasillo C", screen);
        Assert.Contains("202 | pasillo D", screen);
        screen = app.Do("type Buscar = 201");
        Assert.Contains("[Buscar: 201]\n1. 201 | pasillo C\nshell:", screen);
        // Tapping row 1 of the filtered list goes back to Toma física with that page and
        // observation filled in.
        screen = app.Do("tap 1");
        Assert.Contains("== Toma física ==\n[Página: 201]\n[Observación: pasillo C]\n", screen);
    }

    [Fact]
    public void DetalleListsThePageLines()
    {
        var app = App.Saved();
        app.Do("go Toma física", "type Página = 301", "type Código = " + Camisa, "enter Código",
            "type Código = " + Camisa, "enter Código", "type Código = " + Pantalon, "enter Código");
        var screen = app.Do("tap Ver detalle");
        // Lines are grouped per barcode with summed quantities: two Camisa scans give 2 and one
        // Pantalon scan gives 1.
        Assert.Contains("1. Camisa azul talla M | " + Camisa + "   Cantidad: 2\n2. Pantalón negro talla 32 | " + Pantalon + "   Cantidad: 1\n", screen);
        screen = app.Do("back", "type Página = ", "tap Ver detalle");
        // The warning prints before the page title, and the page is still Toma física, so the
        // empty page stopped the navigation.
        Assert.Contains("! Advertencia: Debe insertar página.\n== Toma física ==", screen);
    }

    [Fact]
    public void AboutShowsNameVersionAndRights()
    {
        var screen = new App().Do("go Acerca de");
        var version = typeof(Appinventario.App).Assembly.GetName().Version;
        Assert.Contains("stock+\nVersión " + version + "\nTodos los derechos reservados.\n", screen);
    }
}
