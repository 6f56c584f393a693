namespace FenroNo {
    /// <summary>
    /// Пакет обновления (update.json): новая версия, адрес установщика и его SHA-256.
    /// </summary>
    public class UpdatePackage {
        public string Version { get; set; }
        public string SetupUrl { get; set; }
        public string Sha256 { get; set; }

        public string GetSetupUrl() {
            return SetupUrl;
        }

        /// <summary>
        /// Ожидаемая контрольная сумма установщика (hex); пустая — проверка не выполняется.
        /// </summary>
        public string GetExpectedHash() {
            return Sha256;
        }
    }
}
