namespace FenroNo.Models
{
    /// <summary>
    /// Status returned by LicenseValidator.Validate. Only Valid means the licence passed every
    /// check.
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>Лицензия действительна (подпись верна, HWID совпадает, срок действия не истёк)</summary>
        Valid,

        /// <summary>Срок подписки истёк</summary>
        Expired,

        /// <summary>HardwareID не совпадает</summary>
        InvalidHardware,

        /// <summary>Подпись не прошла проверку (файл повреждён или подделан)</summary>
        InvalidSignature,

        /// <summary>Файл лицензии не найден</summary>
        NotFound
    }
}
