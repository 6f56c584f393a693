/*
 * Decides whether the license file on this machine is usable, and stores new licenses. Validate
 * and ImportLicense run the same chain on a deserialized License. First the encrypted key field is
 * decrypted through LicenseKeyProtector. Then an RSA SHA-256 signature over GetSignableData is
 * checked with a public key loaded once from an embedded resource. Next the HardwareId must match
 * HardwareIdProvider's accepted set, and expired subscriptions are rejected last. Hardware
 * mismatches are appended to license.log beside license.lic. Licenses that pass are written by
 * SaveLicense, which LicenseActivator also calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using FenroNo.Models;
using Newtonsoft.Json;

namespace FenroNo.Services
{
    public static class LicenseValidator
    {
        // Публичный ключ в формате XML (.NET RSA)
        private static readonly string PublicKeyXml;

        /// <summary>
        /// Runs once before first use. If the resource is missing, PublicKeyXml stays null,
        /// VerifySignature returns false, and no license can validate or import.
        /// </summary>
        static LicenseValidator()
        {
            using (var stream = typeof(LicenseValidator).Assembly.GetManifestResourceStream("FenroNo.Resources.public.key"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream, Encoding.UTF8))
                    {
                        PublicKeyXml = reader.ReadToEnd();
                    }
                }
            }
        }

        public static string GetLicensePath()
        {
            string exeDir = System.Windows.Forms.Application.CommonAppDataPath.Replace(System.Windows.Forms.Application.ProductVersion, "2.1.0.0");
            return Path.Combine(exeDir, "license.lic");
        }

        /// <summary>
        /// Проверяет лицензию.
        /// 1. Если .lic не найден — NotFound
        /// 2. Если ключ не расшифровывается или подпись RSA недействительна — InvalidSignature
        /// 3. Если HardwareID не совпадает — InvalidHardware
        /// 4. Если тип subscription и expiry < now — Expired
        /// 5. Иначе — Valid
        /// </summary>
        public static LicenseStatus Validate(out License license)
        {
            // Cleared first, so on every NotFound return the caller gets null. After the file
            // parses, a failing check still returns the partly checked license object.
            license = null;

            string path = GetLicensePath();
            if (!File.Exists(path))
            {
                return LicenseStatus.NotFound;
            }

            try
            {
                string json = File.ReadAllText(path, Encoding.UTF8);
                license = JsonConvert.DeserializeObject<License>(json);
            }
            catch
            {
                // Unreadable or malformed JSON is reported as NotFound, not as InvalidSignature.
                return LicenseStatus.NotFound;
            }

            if (license == null)
                return LicenseStatus.NotFound;

            // Must run before VerifySignature, because the signed string starts with the plain
            // LicenseKey, which only exists after decryption.
            if (!TryDecryptKey(license))
                return LicenseStatus.InvalidSignature; // не удалось расшифровать поле ключа

            // Проверяем подпись RSA
            if (!VerifySignature(license))
            {
                return LicenseStatus.InvalidSignature;
            }

            // Проверяем HardwareID. Учитываем не только текущий id, но и
            // все допустимые варианты (NIC/disk/motherboard могут менять SMBIOS
            // при обновлениях BIOS или драйверов Hyper-V).
            if (!HardwareIdProvider.IsKnownHardwareId(license.HardwareId))
            {
                // Records the license's id alongside every id this machine accepts, so a mismatch
                // can be traced afterwards.
                LogDiagnostics(
                    "HardwareID не совпал: в лицензии " + license.HardwareId +
                    ", у машины " + string.Join(", ", HardwareIdProvider.GetAcceptableHardwareIds()));
                return LicenseStatus.InvalidHardware;
            }

            // Для подписки проверяем срок
            if (license.LicenseType == "subscription" && license.ExpiryDate.HasValue)
            {
                // Only the exact, case-sensitive type "subscription" with an expiry can reach
                // Expired. DateTime comparison ignores Kind, so ExpiryDate is treated as UTC.
                if (license.ExpiryDate.Value < DateTime.UtcNow)
                {
                    return LicenseStatus.Expired;
                }
            }

            return LicenseStatus.Valid;
        }

        /// <summary>
        /// Проверяет подпись данных лицензии с помощью встроенного публичного ключа.
        /// </summary>
        private static bool VerifySignature(License license)
        {
            if (string.IsNullOrEmpty(PublicKeyXml))
                return false;

            try
            {
                string dataToVerify = GetSignableData(license);
                byte[] dataBytes = Encoding.UTF8.GetBytes(dataToVerify);
                // FromBase64String throws on a null or malformed Signature, and the catch turns
                // that into false.
                byte[] signatureBytes = Convert.FromBase64String(license.Signature);

                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(PublicKeyXml);

                    // VerifyData hashes dataBytes with SHA-256 and checks a PKCS#1 v1.5 signature
                    // against the loaded public key.
                    return rsa.VerifyData(dataBytes,
                        CryptoConfig.MapNameToOID("SHA256"),
                        signatureBytes);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Формирует строку для верификации подписи.
        /// </summary>
        public static string GetSignableData(License license)
        {
            const char Sep = '|';
            // Order, separator and date format must match what was signed, or every issued license
            // fails. For example, key K, hardware H, type perpetual and no expiry gives
            // "K|H|perpetual|<issued in o format>|" with an empty last field. The "o" text carries
            // a Kind-dependent suffix (Z, an offset, or none), so the Kind produced by
            // deserialization affects the string.
            return string.Join(Sep.ToString(), new[]
            {
                license.LicenseKey ?? "",
                license.HardwareId ?? "",
                license.LicenseType ?? "",
                license.IssuedDate.ToString("o"),
                license.ExpiryDate.HasValue ? license.ExpiryDate.Value.ToString("o") : ""
            });
        }

        private static bool TryDecryptKey(License license)
        {
            // A license without the encrypted field is rejected, and Validate reports that as
            // InvalidSignature.
            if (license == null || string.IsNullOrEmpty(license.LicenseKeyEnc))
                return false;
            try
            {
                // Fills LicenseKey on the passed object, so Validate's out parameter exposes the
                // decrypted key. Bad Base64, a wrong key or bad padding throw, and the catch turns
                // them into false.
                license.LicenseKey = LicenseKeyProtector.Unprotect(license.LicenseKeyEnc);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Диагностика: пишет в license.log в той же папке, где license.lic
        /// (чтобы можно было узнать, ПОЧЕМУ лицензия не подошла).</summary>
        private static void LogDiagnostics(string message)
        {
            try
            {
                string licPath = GetLicensePath();
                string folder = Path.GetDirectoryName(licPath);
                string logPath = Path.Combine(folder, "license.log");
                // Удаляем при превышении 32KB — останется только свежая диагностика
                var fi = new FileInfo(logPath);
                // The size check runs before appending, so the file can exceed 32 KB by one
                // message before it is deleted.
                if (fi.Exists && fi.Length > 32768) fi.Delete();
                // The timestamp uses local time, unlike the UTC expiry check. All errors are
                // swallowed, so logging cannot change a validation result.
                File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "  " + message + Environment.NewLine, Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Сохраняет JSON-лицензию в файл.
        /// </summary>
        public static void SaveLicense(string licenseJson)
        {
            string path = GetLicensePath();
            string folder = Path.GetDirectoryName(path);
            // Creates the folder on first save. WriteAllText then replaces any existing license
            // completely.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // IO errors propagate. ImportLicense does not catch them, while LicenseActivator turns
            // them into an error message.
            File.WriteAllText(path, licenseJson, Encoding.UTF8);
        }

        /// <summary>
        /// Проверяет и сохраняет лицензию из текста (вставленного из буфера обмена).
        /// </summary>
        public static bool ImportLicense(string licenseJson, out string error)
        {
            error = null;
            License license;
            try
            {
                license = JsonConvert.DeserializeObject<License>(licenseJson);
            }
            catch
            {
                error = "Не удалось прочитать лицензию. Вставьте полный текст лицензии или выберите файл .lic.";
                return false;
            }

            // Unlike Validate, an empty Signature is rejected up front with a format error rather
            // than a signature error.
            if (license == null || string.IsNullOrEmpty(license.Signature))
            {
                error = "Лицензия повреждена или имеет неверный формат.";
                return false;
            }

            if (!TryDecryptKey(license))
            {
                error = "Лицензия повреждена или имеет неверный формат.";
                return false;
            }

            // Проверяем подпись лицензии
            if (!VerifySignature(license))
            {
                error = "Подпись лицензии недействительна.";
                return false;
            }

            // Проверяем HardwareID, включая кросс-продуктовые комбинации
            // id-компонент (см. HardwareIdProvider.GetAcceptableHardwareIds).
            if (!HardwareIdProvider.IsKnownHardwareId(license.HardwareId))
            {
                LogDiagnostics(
                    "Импорт лицензии: HardwareID не совпал: в лицензии " + license.HardwareId +
                    ", у машины " + string.Join(", ", HardwareIdProvider.GetAcceptableHardwareIds()));
                error = "Лицензия выдана для другого оборудования (HardwareID не совпадает).";
                return false;
            }

            // Для подписки проверяем срок
            if (license.LicenseType == "subscription" && license.ExpiryDate.HasValue && license.ExpiryDate.Value < DateTime.UtcNow)
            {
                // Same rule as Validate: a null ExpiryDate or a type other than "subscription"
                // passes.
                error = "Срок действия лицензии истёк.";
                return false;
            }

            // Saves the original text, not a re-serialized License. The signed fields stay exactly
            // as issued, and the decrypted LicenseKey is never written to disk.
            SaveLicense(licenseJson);
            return true;
        }
    }
}
