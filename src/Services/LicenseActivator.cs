/*
 * Sends a license key and hardware id as JSON to the configured license server and turns the reply
 * into an ActivationResult. Activate builds an anonymous payload and passes it to PostRequest.
 * PostRequest POSTs it with WebClient and deserializes a ServerResponse. On success it hands any
 * non-empty license JSON to LicenseValidator.SaveLicense before returning. Failures are returned
 * rather than thrown. HTTP error bodies are parsed for the server's message, other network
 * failures get a fixed connectivity message, and any other exception returns its message.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace FenroNo.Services
{
    public class ActivationResult
    {
        public bool Success { get; set; }
        public string LicenseJson { get; set; }
        public string Error { get; set; }
        /// <summary>Идентификатор запроса, ожидающего обработки на сервере.</summary>
        public string PendingId { get; set; }
    }

    public static class LicenseActivator
    {
        // URL сервера лицензирования (настройка LicenseServerUrl, по умолчанию https://licensing.example)
        public static string ServerUrl => Properties.Settings.Default.LicenseServerUrl;

        /// <summary>
        /// Отправляет запрос активации лицензии на сервер лицензирования.
        /// </summary>
        public static ActivationResult Activate(string licenseKey, string hardwareId)
        {
            // Property names of the anonymous object become the JSON keys licenseKey and
            // hardwareId.
            var request = new { licenseKey = licenseKey, hardwareId = hardwareId };
            return PostRequest("/api/activate", request);
        }

        private static ActivationResult PostRequest(string endpoint, object payload)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.Encoding = Encoding.UTF8;

                    string json = JsonConvert.SerializeObject(payload);
                    // The URL is plain concatenation, so a trailing slash in ServerUrl produces a
                    // double slash. UploadString throws WebException on an HTTP error status,
                    // which sends control to the WebException handler below.
                    string response = client.UploadString(ServerUrl + endpoint, "POST", json);

                    // Newtonsoft matches property names case-insensitively by default, so
                    // camelCase keys in the reply fill these PascalCase properties.
                    var result = JsonConvert.DeserializeObject<ServerResponse>(response);
                    if (result.Success)
                    {
                        // A successful reply may carry no license yet, for example only a
                        // PendingId. In that case nothing is saved and the caller still receives
                        // the pending id.
                        if (!string.IsNullOrEmpty(result.LicenseJson))
                        {
                            LicenseValidator.SaveLicense(result.LicenseJson);
                        }
                        return new ActivationResult
                        {
                            Success = true,
                            LicenseJson = result.LicenseJson,
                            PendingId = result.PendingId
                        };
                    }
                    else
                    {
                        return new ActivationResult { Success = false, Error = result.Error };
                    }
                }
            }
            catch (WebException ex)
            {
                // ex.Response is set only when the server answered with an HTTP error status. It
                // is null for connection, name resolution or timeout failures, and those fall
                // through to the connectivity message.
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    try
                    {
                        using (var stream = response.GetResponseStream())
                        using (var reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            string body = reader.ReadToEnd();
                            // A non-JSON error body makes deserialization throw into the empty
                            // catch, which also ends at the connectivity message. A null result or
                            // a null Error falls back to the generic server error text.
                            var err = JsonConvert.DeserializeObject<ServerResponse>(body);
                            return new ActivationResult
                            {
                                Success = false,
                                Error = err?.Error ?? "Ошибка сервера"
                            };
                        }
                    }
                    catch { }
                }
                return new ActivationResult
                {
                    Success = false,
                    Error = "Нет подключения к серверу лицензирования. Проверьте интернет-соединение."
                };
            }
            catch (Exception ex)
            {
                // Any other failure, including an IO exception thrown by SaveLicense, is reported
                // with the exception's message.
                return new ActivationResult { Success = false, Error = "Ошибка: " + ex.Message };
            }
        }

        /// <summary>
        /// Mirrors the server's JSON reply. Its fields are copied into ActivationResult, so callers
        /// never depend on the wire shape.
        /// </summary>
        private class ServerResponse
        {
            public bool Success { get; set; }
            public string LicenseJson { get; set; }
            public string Error { get; set; }
            public string PendingId { get; set; }
        }
    }
}
