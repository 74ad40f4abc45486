/*
 * Checks that a license file stored beside the application exists, passes an expiry check for
 * Standard licenses and carries a valid signature for the embedded public key. It throws
 * InvalidOperationException if any check fails. Because the constructor calls Validate, creating a
 * Validator either completes silently or throws.
 */
using System;
using System.Linq;
using Standard.Licensing;
using System.IO;
using Standard.Licensing.Validation;
namespace EvveTor.License
{
    /// <summary>
    /// Validator class for license
    /// </summary>
    public class Validator
    {
        public Validator()
        {
            Validate();
        }

        public void Validate()
        {
            string publicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAE+ZTFgGvIimf/JAeDmi19TWP6HmuOCNlDZDVHSpoK3a3UvIepycrR55A8Se7/E6ZLJB3wIEbniUBQYSAayMQbvg==";

            string current = AppContext.BaseDirectory;
            // The path is built from the application base directory, not the current working
            // directory.
            string path = Path.Combine(current, "License", "License.lic");
            if (File.Exists(path))
            {
                string licenseText = File.ReadAllText(path, System.Text.Encoding.UTF8);
                var license = Standard.Licensing.License.Load(licenseText);
                // The expiry check applies only when the license type is Standard, while the
                // signature check applies to every license.
                var failures = license.Validate()
                    .ExpirationDate()
                    .When(lic => lic.Type == LicenseType.Standard)
                    .And()
                    .Signature(publicKey)
                    .AssertValidLicense();
                var failureObjects = failures.ToList();
                string message = "";
                foreach (var item in failureObjects)
                {
                    message += item.Message;
                }
                // Failure messages are joined with no separators, and any failure throws one
                // exception that carries them all.
                if (!string.IsNullOrEmpty(message))
                {
                    throw new InvalidOperationException(message);
                }
            }
            else
            {
                throw new InvalidOperationException("Please put the license to License folder");
            }
        }
    }
}
