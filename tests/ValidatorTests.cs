using EvveTor.License;

[TestClass]
public class ValidatorTests
{
    // Leaves an expired, falsely signed licence of this type (none for null) beside the program.
    static string Refusal(string type)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "License", "License.lic");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.Delete(file);
        if (type != null)
            File.WriteAllText(file, $"<License><Type>{type}</Type><Expiration>2020-01-01T00:00:00Z</Expiration><Signature>AAAA</Signature></License>");
        Environment.CurrentDirectory = Path.GetTempPath();
        return Assert.ThrowsExactly<InvalidOperationException>(() => new Validator()).Message;
    }

    [TestMethod]
    public void MissingLicenceIsAskedFor() =>
        Assert.AreEqual("Please put the license to License folder", Refusal(null));

    [TestMethod]
    public void LicenceBesideTheProgramIsRefusedForItsSignatureAndOnlyStandardForExpiry()
    {
        Assert.AreEqual("Licence signature is not valid.", Refusal("Trial"));
        Assert.AreEqual("Licence has expired.Licence signature is not valid.", Refusal("Standard"));
    }
}
