/*
 * Runs the importer from CADImporterFactoryHOOPSExchange while the Exchange library cannot be
 * loaded. Support checks answer false, and an import returns null with LoadLibraryFailure but
 * still signals its listener. The tests reach the importer's private helpers GetFirstConfiguration
 * and UnitsFromString through reflection on the HOOPSCADImporter type. They also check the list of
 * export formats and that an export without the library returns false. Each test gets its own
 * temporary directory: the constructor creates it and Dispose deletes it.
 */
using System.Reflection;
using GARSALIA.CAD;
using GARSALIA.CAD.HOOPSExchange;
using GARSALIA.Core;
using JalriLor;

namespace GARSALIA.Tests.CAD;

/// <summary>
/// CAD import through HOOPS Exchange (017 over 036): what the importer decides on its own before and
/// after the CAD library, and how an import the absent library cannot do reaches the caller.
/// </summary>
public class HOOPSExchangeImportTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a new GUID-named directory and
    /// tests never see one another's files.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "hoops-tests-" + Guid.NewGuid().ToString("N"));

    public HOOPSExchangeImportTests() => Directory.CreateDirectory(_dir);

    /// <summary>
    /// The delete is recursive, so the files that WriteFile put in the directory go with it.
    /// </summary>
    public void Dispose() => Directory.Delete(_dir, true);

    /// <summary>
    /// By default the file holds the opening token of a STEP file, so a written file is never
    /// empty.
    /// </summary>
    private string WriteFile(string name, string content = "ISO-10303-21;")
    {
        var path = Path.Combine(_dir, name);
        File.WriteAllText(path, content);
        return path;
    }

    /// <summary>
    /// Found by its full name in the factory's assembly. If that name does not match, this is null
    /// and every CallPrivate fails.
    /// </summary>
    private static readonly Type ImporterType = typeof(CADImporterFactoryHOOPSExchange).Assembly.GetType("GARSALIA.CAD.HOOPSExchange.HOOPSCADImporter");

    /// <summary>
    /// Matches both instance and static non-public methods. Static ones are called with a null
    /// target, as UnitsFromString is below. An exception thrown by the method arrives wrapped in a
    /// TargetInvocationException.
    /// </summary>
    private static object CallPrivate(object target, string method, params object[] args) =>
        ImporterType.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(target, args);

    // A missing file, a known non-CAD extension, and a CAD file while Exchange cannot be loaded.
    [Theory]
    [InlineData("missing.stp", false)]
    [InlineData("points.csv", true)]
    [InlineData("part.stp", true)]
    public void AFileIsNotSupported(string name, bool exists)
    {
        // For the missing file the path is built but nothing is written. The csv and stp files are
        // written. All three cases must answer false.
        Assert.False(CADImporterFactoryHOOPSExchange.GetInstance().FileIsSupported(exists ? WriteFile(name) : Path.Combine(_dir, name)));
    }

    [Fact]
    public void AnImportTheLibraryCannotDoIsReportedAsMissingLibraryAndReleasesTheListener()
    {
        var listener = new CADImportListenerTestDouble();
        // The event is signalled before the import, so the zero-timeout WaitOne at the end cannot
        // block; it checks that the event is still set.
        listener.CompletedEvent.Set();
        var path = WriteFile("bracket.step");
        bool prompted = false;

        // The unitless-prompt callback only records that it was called, and the test asserts that
        // it never was.
        CADModel model = CADImporterFactoryHOOPSExchange.GetInstance().ImportCADFile(path, true, 0.01, new UnitsProfile(), false, listener,
            () => { prompted = true; return new UnitlessPromptResult { Units = CADModelUnits.Millimeter }; },
            out bool wasUnknownType, out CADImportError importError, true, out CADImportBadDataFilterResults filterResults);

        Assert.Null(model);
        // Under the name AddCadFileCommand's message (EnumHelper.GetCADImportError) is looked up by.
        Assert.Equal(CADImportError.cadImportErr_LoadLibraryFailure, importError);
        Assert.False(wasUnknownType);
        Assert.False(prompted);
        // Even when the import fails, the out filter results are not null: they report zero breps.
        Assert.NotNull(filterResults);
        Assert.Equal(0, filterResults.NumBreps);
        // The listener received the imported path and exactly one completion.
        Assert.Equal(path, listener.FileName);
        Assert.Equal(1, listener.Completed);
        Assert.True(listener.CompletedEvent.WaitOne(0));
    }

    [Fact]
    public void AMultiConfigurationFileImportsTheFirstConfigurationChain()
    {
        // A nested chain A, B, C and a second top-level entry D. Taking the first entry at each
        // level gives A, B, C and leaves D out.
        var configurations = new[]
        {
            new HPS.Exchange.Configuration("A", new[] { new HPS.Exchange.Configuration("B", new[] { new HPS.Exchange.Configuration("C") }) }),
            new HPS.Exchange.Configuration("D"),
        };

        // The array is wrapped in an object[]. A bare Configuration[] would convert to object[] by
        // array covariance and be spread out as separate params arguments.
        var chain = (string[])CallPrivate(CADImporterFactoryHOOPSExchange.GetInstance(), "GetFirstConfiguration", new object[] { configurations });

        Assert.Equal(new[] { "A", "B", "C" }, chain);
        // An empty configuration array gives null, not an empty chain.
        Assert.Null(CallPrivate(CADImporterFactoryHOOPSExchange.GetInstance(), "GetFirstConfiguration", new object[] { new HPS.Exchange.Configuration[0] }));
    }

    [Theory]
    [InlineData("Millimeter", CADModelUnits.Millimeter)]
    [InlineData("furlong", CADModelUnits.Unknown)]
    public void ModelUnitsAreReadFromTheUnitsMetadata(string units, CADModelUnits expected)
    {
        // Static helper, so the target is null. A unit name it does not recognise comes back as
        // Unknown, with no exception.
        Assert.Equal(expected, (CADModelUnits)CallPrivate(null, "UnitsFromString", units));
    }

    [Fact]
    public void ExportFormatsAndAnExportTheLibraryCannotDo()
    {
        var formats = Operations.GetSupportedCADExportFormats();
        // Fifteen formats. For each one, the file-dialog filter string contains "*" followed by
        // its default extension.
        Assert.Equal(15, formats.Count);
        Assert.All(formats, f => Assert.Contains("*" + f.DefaultExtension, f.FileDialogFilterString));

        var bundle = new ExportBundle { Title = "export" };
        // Without the library the export returns false and does not throw.
        Assert.False(Operations.ExportToCADFile(Path.Combine(_dir, "out.stp"), new UnitsProfile(), bundle, new UnitsProfile(), new NTransform()));
    }
}
