using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace FenroNo.Services
{
    /// <summary>
    /// Builds hardware fingerprints for licence matching. Both results are cached for the process
    /// lifetime, so hardware changes made while the app is running are not seen until restart.
    /// </summary>
    public static class HardwareIdProvider
    {
        /// <summary>
        /// Null means the value has not been computed yet. An empty hardware reading still produces
        /// a non-null hash, so each value is computed once.
        /// </summary>
        private static string _cachedId;
        private static string[] _cachedAcceptableIds;

        /// <summary>
        /// Возвращает уникальный идентификатор оборудования на основе стабильных параметров:
        /// процессор, серийный номер диска, UUID материнской платы
        /// </summary>
        public static string GetHardwareId()
        {
            // Returns the cached value, so WMI is queried at most once per process for this
            // fingerprint.
            if (_cachedId != null)
                return _cachedId;

            var processorId = GetProcessorId();       // стабильно
            var diskSerial = GetDiskSerialNumber();    // стабильно
            var machineId = GetMachineIdentifier();    // стабильно

            // The parts are concatenated before hashing, so reordering the arguments changes every
            // ID and stops existing licences from matching.
            _cachedId = ComputeId(processorId, diskSerial, machineId);
            return _cachedId;
        }

        /// <summary>
        /// Возвращает НАБОР хардваре-ID, с которыми лицензия считается валидной.
        ///
        /// Набор строится в порядке стабильности. Корень проблемы в том, что Windows,
        /// Docker, Hyper-V, VMware и тому подобные создают виртуальные NIC-интерфейсы,
        /// плюс серверные материнские платы заполняют SMBIOS какими-то "дефолтными"
        /// строками вместо реального серийника/UUID, что тоже меняет хеш.
        ///
        /// Поэтому решение: перебираем кросс-продукт комбинаций
        /// {CPU} × {диск} × {машина} и отдаём UNIQUE. В любой из них наверняка попадёт
        /// id, совпадающий с тем, что был записан в лицензию (хоть с "чистыми" данными,
        /// хоть с "грязными").
        /// </summary>
        public static string[] GetAcceptableHardwareIds()
        {
            // The full set can take many WMI and network queries, so it is built once and reused
            // by every IsKnownHardwareId call.
            if (_cachedAcceptableIds != null)
                return _cachedAcceptableIds;

            var processorId = GetProcessorId();          // стабильно

            // ❶ Кандидаты диска: основной диск ОС
            //    + полный перечень Win32_DiskDrive
            var diskSerials = new List<string>();
            // Index=0 is tried first, so the primary disk is covered even if the full enumeration
            // fails.
            diskSerials.Add(GetDiskSerialNumber());                  // Index=0
            diskSerials.AddRange(GetAllDiskSerialNumbers());          // все диски
            // An empty candidate matches a licence issued when no disk serial could be read,
            // because ComputeId then hashed only the CPU and machine parts.
            diskSerials.Add(string.Empty);                           // «нет диска»

            // ❷ Кандидаты машины: машино-ID + UUID + BIOS
            //    + MAC первого физического ethernet/wifi адаптера
            //    + ВСЕ MAC-ы, которые видит Windows
            var machineIds = new List<string>();
            machineIds.Add(GetMachineIdentifier());
            // UUID, BIOS serial and MAC are also added on their own. This covers a licence whose
            // machine part came from a lower-priority source in GetMachineIdentifier.
            machineIds.Add(GetSystemUuid());                          // любой UUID
            machineIds.Add(GetBiosSerialNumber());
            machineIds.Add(GetPhysicalMacAddress());                  // первый фильтр
            machineIds.AddRange(GetAllMacAddresses());                // все адаптеры
            // An empty machine part matches a licence issued when every machine source returned
            // nothing.
            machineIds.Add(string.Empty);                             // не нашли машино-id

            // ❸ Строим матрицу комбинаций: CPU × диск × машина.
            var ids = new List<string>();
            // The primary fingerprint is added first, even though the matrix usually contains it
            // too.
            ids.Add(GetHardwareId()); // legacy 3-параметровый fingerprint

            // Size is distinct disks × distinct machine IDs, for example 3 disks × 6 machine
            // values gives 18 hashes plus the primary one.
            foreach (var diskSerial in diskSerials.Distinct())
            {
                // The null filter is a guard only: each getter returns string.Empty instead of
                // null.
                foreach (var machineId in machineIds.Distinct().Where(m => m != null))
                {
                    ids.Add(ComputeId(processorId, diskSerial, machineId));
                }
            }

            // Duplicates are removed case-insensitively, matching the comparison in
            // IsKnownHardwareId.
            _cachedAcceptableIds = ids
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
            return _cachedAcceptableIds;
        }

        /// <summary>
        /// Совпадает ли переданный hardwareId с одним из допустимых для этого ПК.
        /// </summary>
        public static bool IsKnownHardwareId(string hardwareId)
        {
            // A null or empty ID never matches, even though an empty fingerprint part is accepted
            // inside the hash.
            if (string.IsNullOrEmpty(hardwareId))
                return false;
            foreach (var id in GetAcceptableHardwareIds())
            {
                // Case-insensitive, so a lower-case ID in the licence still matches the upper-case
                // hex produced here.
                if (string.Equals(id, hardwareId, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Детерминированный 3-частный идентификатор.
        /// </summary>
        private static string ComputeId(string processorId, string diskSerial, string machineId)
        {
            // There is no separator, so "AB"+"C" and "A"+"BC" give the same hash. The format must
            // stay this way for issued licences to keep matching.
            var combined = processorId + diskSerial + machineId;

            using (var sha = SHA256.Create())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(combined);
                byte[] hash = sha.ComputeHash(bytes);
                // Keeps the first 16 hex characters, which is 8 of the 32 SHA-256 bytes. For
                // example, a hash starting 3F9A0C... gives 3F9A-0C..-....-.... .
                string hex = BitConverter.ToString(hash).Replace("-", "").Substring(0, 16).ToUpper();
                // 4 части XXXX-XXXX-XXXX-XXXX
                return $"{hex.Substring(0, 4)}-{hex.Substring(4, 4)}-{hex.Substring(8, 4)}-{hex.Substring(12, 4)}";
            }
        }

        // ==========================================================
        // Стабильные идентификаторы оборудования
        // ==========================================================

        private static string GetProcessorId()
        {
            try
            {
                // Only the first processor returned is used. Multi-socket machines still give one
                // value.
                using (var searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor"))
                {
                    foreach (var item in searcher.Get())
                    {
                        return item["ProcessorId"]?.ToString() ?? string.Empty;
                    }
                }
            }
            catch { }
            // Any WMI failure yields an empty string, so the fingerprint is still computed without
            // this part.
            return string.Empty;
        }

        /// <summary>
        /// Лучший из доступных идентификаторов ПК: системный UUID,
        /// затем серийный номер BIOS, затем MAC физического адаптера.
        /// </summary>
        private static string GetMachineIdentifier()
        {
            // Priority order is UUID, then BIOS serial, then MAC. Changing it changes the primary
            // fingerprint.
            var uuid = GetSystemUuid();
            if (uuid.Length > 0) return uuid;
            var bios = GetBiosSerialNumber();
            if (bios.Length > 0) return bios;
            return GetPhysicalMacAddress();
        }

        /// <summary>
        /// Системный UUID. Для OEM/серверных плат
        /// обычно забит каким-то дефолтным тестовым значением; для большинства
        /// потребительских — это настоящий UUID, который никогда не меняется.
        /// </summary>
        private static string GetSystemUuid()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
                {
                    foreach (var item in searcher.Get())
                    {
                        var uuid = item["UUID"]?.ToString();
                        // Placeholder UUIDs are rejected here, so the fallback to the BIOS serial
                        // takes effect.
                        if (IsMeaningfulIdentifier(uuid))
                            return uuid.Trim().ToUpperInvariant();
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// SerialNumber BIOS. ОЧЕНЬ полезен на ноутах (Lenovo/Dell/HP), где у
        /// Win32_ComputerSystemProduct.UUID иногда заполнен плейсхолдером.
        /// </summary>
        private static string GetBiosSerialNumber()
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BIOS"))
                {
                    foreach (var item in searcher.Get())
                    {
                        var bios = item["SerialNumber"]?.ToString();
                        if (IsMeaningfulIdentifier(bios))
                            return bios.Trim().ToUpperInvariant();
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Отсеивает плейсхолдерные и общие значения, которыми многие
        /// OEM-производители заполняют SMBIOS-поля. Такая строка встречается
        /// у десятков разных ПК и не может служить идентификатором.
        /// </summary>
        private static bool IsMeaningfulIdentifier(string value)
        {
            // Values shorter than 6 characters after trimming are rejected, for example "1234".
            if (string.IsNullOrEmpty(value)) return false;
            var v = value.Trim().ToUpperInvariant();
            if (v.Length < 6) return false;

            var blacklist = new[]
            {
                "DEFAULT STRING",
                "TO BE FILLED BY O.E.M.",
                "SYSTEM SERIAL NUMBER",
                "SERIAL NUMBER",
                "NOT SPECIFIED",
                "NOT APPLICABLE",
                "UNKNOWN",
                "NONE",
                "N/A",
                "0123456789",
                "123456789",
                "INVALID",
                "CHASSIS SERIAL NUMBER",
                "OEM",
                "FILLED BY OEM"
            };
            foreach (var bad in blacklist)
            {
                // Contains also rejects longer strings that embed a placeholder, such as
                // "OEM-12345678". An entry like "NONE" therefore rejects any value containing that
                // text.
                if (v == bad || v.Contains(bad)) return false;
            }

            // Если строка из одного повторяющегося символа — тоже плейсхолдер
            var noDashes = v.Replace("-", "").Replace(" ", "");
            // A value made only of dashes and spaces counts as empty.
            if (noDashes.Length == 0) return false;
            // A single repeated character is rejected, for example
            // "00000000-0000-0000-0000-000000000000" or "FFFFFFFF".
            if (noDashes.All(c => c == noDashes[0])) return false;

            return true;
        }

        /// <summary>
        /// Серийный номер основного диска (первый физический).
        /// </summary>
        private static string GetDiskSerialNumber()
        {
            try
            {
                // The serial is trimmed but the case is left unchanged, unlike the UUID and BIOS
                // values. The hash depends on the exact text.
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_DiskDrive WHERE Index=0"))
                {
                    foreach (var item in searcher.Get())
                    {
                        return item["SerialNumber"]?.ToString()?.Trim() ?? string.Empty;
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Все серийники дисков в системе (для кросс-продукта в матчинге).
        /// </summary>
        private static IEnumerable<string> GetAllDiskSerialNumbers()
        {
            var list = new List<string>();
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_DiskDrive"))
                {
                    foreach (var item in searcher.Get())
                    {
                        var s = item["SerialNumber"]?.ToString()?.Trim();
                        // Empty serials are skipped here, because the empty candidate is added
                        // separately by the caller.
                        if (!string.IsNullOrEmpty(s)) list.Add(s);
                    }
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// MAC-адрес первого физического ethernet/wifi адаптера.
        /// Сначала берутся PCI/USB-адаптеры из WMI, иначе — фолбэк через .NET,
        /// который отсеивает виртуальные NIC (Hyper-V, Docker, WSL, VMware,
        /// VirtualBox, Bluetooth, loopback/pseudo, miniport и т.д.).
        /// </summary>
        private static string GetPhysicalMacAddress()
        {
            var candidates = new List<string>();
            try
            {
                // Сначала пробуем WMI: адаптеры с PNPDeviceID на PCI или USB
                using (var searcher = new ManagementObjectSearcher(
                    "SELECT MACAddress, PNPDeviceID FROM Win32_NetworkAdapter WHERE MACAddress IS NOT NULL"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        // A missing PNPDeviceID becomes empty and fails both prefix checks, so
                        // such adapters are skipped.
                        var pnpId = mo["PNPDeviceID"]?.ToString() ?? string.Empty;
                        // Физический адаптер — PCI (встроенный) или USB.
                        if (!pnpId.StartsWith("PCI\\", StringComparison.OrdinalIgnoreCase) &&
                            !pnpId.StartsWith("USB\\", StringComparison.OrdinalIgnoreCase))
                            continue;

                        var mac = NormalizeMac(mo["MACAddress"]?.ToString());
                        if (mac.Length > 0) candidates.Add(mac);
                    }
                }
            }
            catch { }

            // Фолбэк .NET — если WMI ничего не вернул.
            if (candidates.Count == 0)
            {
                // The fallback runs only when WMI produced no PCI/USB adapter at all, not to add
                // to a partial result.
                candidates.AddRange(GetPhysicalMacAddressesFallback());
            }

            if (candidates.Count == 0) return string.Empty;
            // Стабильный выбор: по возрастанию
            candidates.Sort(StringComparer.Ordinal);
            return candidates[0];
        }

        /// <summary>
        /// Фолбэк на .NET NetworkInterface без WMI-фильтра "PCI/USB".
        /// Отсеивает виртуальные адаптеры по типу и имени.
        /// </summary>
        private static IEnumerable<string> GetPhysicalMacAddressesFallback()
        {
            // Fragments are matched as lower-case substrings of both the description and the
            // adapter name. "wan " includes the space so it does not match words that merely
            // contain "wan".
            var virtualNameFragments = new[] {
                "virtual", "vethernet", "hyper-v", "vmware", "virtualbox",
                "vpn", "tap-", "tunnel", "loopback", "pseudo", "bluetooth",
                "docker", "wsl", "miniport", "npcap", "wintun", "teredo",
                "wan "
            };
            var candidates = new List<string>();
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel) continue;
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Ppp) continue;

                    var name = (nic.Description ?? string.Empty).ToLowerInvariant();
                    var aName = (nic.Name ?? string.Empty).ToLowerInvariant();
                    if (virtualNameFragments.Any(f => name.Contains(f) || aName.Contains(f)))
                        continue;

                    var raw = nic.GetPhysicalAddress().GetAddressBytes();
                    // Only 6-byte (EUI-48) addresses are kept. Empty addresses from some adapters
                    // are dropped here.
                    if (raw.Length != 6) continue;
                    // Bit 0x02 of the first byte marks a locally administered address. Such
                    // addresses are often randomised, so they are excluded.
                    if ((raw[0] & 0x02) != 0) continue;  // локально админированный MAC
                    var mac = NormalizeMac(nic.GetPhysicalAddress().ToString());
                    if (mac.Length > 0) candidates.Add(mac);
                }
            }
            catch { }
            return candidates;
        }

        /// <summary>
        /// Все MAC-адреса сетевых адаптеров (включая то, что WMI не вернул
        /// из-за кэширования, отключенный адаптер и пр.).
        /// </summary>
        private static IEnumerable<string> GetAllMacAddresses()
        {
            var list = new List<string>();

            // Из .NET NetworkInterface — нужны и Bridge-адаптер контейнера
            // и те, которые драйвер ещё не зарегистрировал в WMI
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // This is unfiltered on purpose: virtual adapters are included so that a
                    // licence bound to any visible MAC still matches.
                    var mac = NormalizeMac(nic.GetPhysicalAddress().ToString());
                    if (mac.Length > 0) list.Add(mac);
                }
            }
            catch { }

            // Из WMI
            try
            {
                using (var searcher = new ManagementObjectSearcher("SELECT MACAddress FROM Win32_NetworkAdapter WHERE MACAddress IS NOT NULL"))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        var mac = NormalizeMac(mo["MACAddress"]?.ToString());
                        if (mac.Length > 0) list.Add(mac);
                    }
                }
            }
            catch { }

            // The list may contain duplicates from both sources. The caller removes them with
            // Distinct.
            return list;
        }

        /// <summary>
        /// Приводим формат "00:11:22:33:44:55" / "00-11-22-33-44-55" → "001122334455".
        /// </summary>
        private static string NormalizeMac(string mac)
        {
            if (string.IsNullOrEmpty(mac)) return string.Empty;
            // Both WMI (colon form) and PhysicalAddress.ToString (no separators) end up as 12
            // upper-case hex digits.
            return mac.Replace(":", "").Replace("-", "").Trim().ToUpperInvariant();
        }
    }
}
