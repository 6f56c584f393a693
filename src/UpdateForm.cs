/*
 * Checks the update server for a newer version, shows what changed, then downloads, checks and
 * silently starts the installer. When the form is shown, LoadInfo fetches two JSON documents on a
 * worker thread and passes them back through RunOnUI to ShowWhatNew and ShowUpdatePackage. The
 * setup button stays disabled until a package description parses. Clicking it downloads through
 * WebClient into one fixed temp path, with progress and completion handlers updating the bar and
 * log, and compares a SHA-256 when the package gives one. The two remind buttons record the user's
 * choice in application settings.
 */
namespace FenroNo {

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Threading;
using System.Threading.Tasks;
using FenroNo.Properties;

public partial class UpdateForm: Form {
	/// <summary>
	/// ApplyScale runs before FitButtonsToText, so the measurement works on whatever sizes and
	/// fonts it leaves; fileName is fixed once to SetupFilePath.
	/// </summary>
	public UpdateForm() {
		InitializeComponent();
		UIScaler.ApplyScale(this);
		FitButtonsToText();
		fileName = SetupFilePath;
	}

	// Кнопки создаются языком разработки со своим размером, под который Windows Forms
	// подгоняет шрифт. После перевода интерфейса на русский надписи уже не умещаются в
	// заданный размер, но кнопки оставались прежней высоты и накрывали надписи снизу.
	// Считаем нужную высоту по истинной ширине и тексту и высвобождаем её в полосе над кнопками.
	private void FitButtonsToText() {
		Button[] buttons = new Button[] { setupButton, remindLaterButton, dontRemindButton };
		int needed = 0;
		foreach (Button b in buttons) {
			// Width less a scaled padding, with unbounded height, so WordBreak wraps the caption
			// over as many lines as it needs and reports their total height.
			Size inner = new Size(b.Width - UIScaler.Scale(8), Int32.MaxValue);
			Size textSize = TextRenderer.MeasureText(b.Text, b.Font, inner, TextFormatFlags.WordBreak);
			// The tallest wrapped caption plus a scaled vertical margin wins, so all three buttons
			// end up with one shared height.
			needed = Math.Max(needed, textSize.Height + UIScaler.Scale(12));
		}
		// Example: needed 44 against a button height of 28 gives grow 16; a caption that already
		// fits gives zero or less and nothing is moved.
		int grow = needed - setupButton.Height;
		if (grow <= 0) return;
		// Every adjustment below uses the same grow, so the spacing between the changes box, log,
		// progress line and buttons is kept while each button becomes grow pixels taller.
		this.Height += grow;
		changesTextBox.Height -= grow;
		log.Top -= grow;
		progbar.Top -= grow;
		progressLabel.Top -= grow;
		foreach (Button b in buttons) {
			b.Top -= grow;
			b.Height += grow;
		}
	}

	/// <summary>
	/// Download, cleanup and the constructor all rebuild this same path in the user's temp folder.
	/// </summary>
	public static string SetupFilePath {
		get {
			return Path.Combine(System.IO.Path.GetTempPath(), "fenrono_setup.exe");
		}
	}

	// Удаляет скачанный установщик в фоне, повторяя попытку, пока файл занят.
	public static void CleanupDownloadedSetup() {
		// Runs on a pool thread so the caller never waits; at most five attempts, with a
		// three-second pause after each failure.
		Task.Run(() => {
			for (int i = 0; i < 5; i++) {
				try {
					// A missing file ends the loop at once and a successful delete returns; any
					// exception, such as a file still in use, goes to the pause and the next
					// attempt.
					if (!File.Exists(SetupFilePath)) break;
					File.Delete(SetupFilePath);
					return;
				} catch {
					Thread.Sleep(3000);
				}
			}
		});
	}

	public string NewVersion {
		get {
			return newVersion;
		}
		set {
			// Also shows the version in the header label; dontRemindButton_Click later stores this
			// same value.
			newVersion = value;
			newVersionLabel.Text = value;
		}
	}

	public string CurrentVersion {
		get {
			return currentVersion;
		}
		set {
			// Only stored; ShowWhatNew compares each news entry against it, so it has to be set
			// before the form is shown.
			currentVersion = value;
		}
	}

	private string fileName;
	private string newVersion;
	private string currentVersion;

	#region downloading of update package

	/// <summary>
	/// Stays null until update.json parses; setupButton_Click and the completion handler read it.
	/// </summary>
	private UpdatePackage updatePackage;

	private void UpdateForm_Shown(object sender, System.EventArgs e) {
		// Loading starts on Shown, so the window already has a handle that RunOnUI can post back
		// to.
		LoadInfo();
	}
	
	private void LoadInfo() {
		// Грузим новости и пакет в фоне, не подвешивая UI на сетевых запросах
		changesTextBox.Text = "Загрузка списка изменений ...";
		// Stays disabled until ShowUpdatePackage accepts a package.
		setupButton.Enabled = false;
		Task.Run(() => {
			// Both requests run one after the other on the worker thread; either may come back
			// null, and the UI step handles that.
			string whatNew = Download(Settings.Default.UpdateServerUrl + "/whatsnew.json");
			string package = Download(Settings.Default.UpdateServerUrl + "/update.json");
			// Controls may be touched only on the UI thread, so both results are posted back in
			// one call.
			RunOnUI(() => {
				ShowWhatNew(whatNew);
				ShowUpdatePackage(package);
			});
		});
	}
	
	// В фоновой загрузке закрытие формы уничтожает её
	// во время скачивания — тогда просто молча пропускаем обновление интерфейса.
	private void RunOnUI(Action act) {
		// A closed form or one without a handle would make BeginInvoke throw, so the results are
		// dropped instead.
		if (this.IsDisposed || !this.IsHandleCreated) return;
		// BeginInvoke queues without waiting; the catches cover the form being disposed between
		// the check and the call.
		try { this.BeginInvoke(act); } catch (ObjectDisposedException) { } catch (InvalidOperationException) { }
	}
	
	// Безопасное скачивание (синхронное): таймаут и отсутствие исключений,
	// чтобы не подвешивать UI и не ронять приложение
	internal static string Download(string url) {
		try {
			var req = WebRequest.Create(url);
			// 5000 milliseconds; a timeout, a DNS failure or an HTTP error all yield null rather
			// than an exception.
			req.Timeout = 5000;
			using (var resp = req.GetResponse())
			using (var reader = new StreamReader(resp.GetResponseStream()))
				return reader.ReadToEnd();
		} catch {
			return null;
		}
	}
	
	private void ShowWhatNew(string json) {
		List<VersionChange> changes = null;
		try {
			// Null, empty or malformed JSON leaves changes null and leads to the failure message.
			if (!string.IsNullOrEmpty(json))
				changes = JsonConvert.DeserializeObject<List<VersionChange>>(json);
		} catch { }

		if (changes == null || changes.Count == 0) {
			changesTextBox.Text = "Не удалось загрузить список изменений.";
			return;
		}

		// Показываем только изменения версий новее установленной;
		// новость без номера версии отбрасывается.
		var relevant = changes
			.Where(n => !string.IsNullOrEmpty(n.Version) && MainForm.Form.VersionIsLast(n.Version, currentVersion))
			.ToList();

		// Each entry that passes the filter adds a header line, its change text and a blank line,
		// and TrimEnd drops the trailing blanks; if no entry passes, the box ends up empty.
		var sb = new StringBuilder();
		foreach (var n in relevant) {
			sb.AppendLine("Версия " + n.Version + ":");
			sb.AppendLine(n.Changes);
			sb.AppendLine();
		}
		changesTextBox.Text = sb.ToString().TrimEnd();
	}
	
	private void ShowUpdatePackage(string json) {
		try {
			if (!string.IsNullOrEmpty(json))
				updatePackage = JsonConvert.DeserializeObject<UpdatePackage>(json);
		} catch {
			updatePackage = null;
		}
		
		// Null covers a failed download, empty text, bad JSON or a JSON null, and the setup button
		// then stays disabled.
		if (updatePackage == null) {
			log.AppendText("Не удалось загрузить информацию об установщике." + Environment.NewLine);
			return;
		}
		setupButton.Enabled = true;
	}
	
	private void setupButton_Click(object sender, System.EventArgs e) {
		// Checked again here because the setup URL can still be empty even though a package
		// parsed.
		if (updatePackage == null || string.IsNullOrEmpty(updatePackage.GetSetupUrl())) {
			log.AppendText("Ошибка: URL установщика не задан." + Environment.NewLine);
			return;
		}
		// Every exit of the completion handler except a successful launch turns these back on
		// through EnableButtons.
		setupButton.Enabled = false;
		remindLaterButton.Enabled = false;
		dontRemindButton.Enabled = false;
		progbar.Value = 0;
		progressLabel.Text = "";
		log.AppendText("Загрузка установочного пакета ..." + Environment.NewLine);
		
		// файл временный, не трогаем Settings
		try {
			// A leftover file from an earlier run is removed first; if that fails, the error is
			// logged and the download still goes ahead.
			if (File.Exists(fileName))
				File.Delete(fileName);
		} catch (Exception ex) {
			log.AppendText("Ошибка удаления старого файла: " + ex.Message + Environment.NewLine);
		}
		
		// асинхронное скачивание
		WebClient wclient = new WebClient();
		// The download starts on the UI thread, so WebClient raises these events through the
		// captured synchronization context and the handlers can touch controls directly.
		wclient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wclient_DownloadProgressChanged);
		wclient.DownloadFileCompleted += new AsyncCompletedEventHandler(wclient_DownloadFileCompleted);
		wclient.DownloadFileAsync(new Uri(updatePackage.GetSetupUrl()), fileName);
	}
	
	private void wclient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
		if (e.Error != null) {
			log.AppendText("Ошибка загрузки: " + DescribeDownloadError(e.Error) + Environment.NewLine);
			string details = GetErrorDetails(e.Error);
			if (!string.IsNullOrEmpty(details))
				log.AppendText("Подробности: " + details + Environment.NewLine);
			log.AppendText("Чтобы повторить попытку, нажмите «Загрузить и установить обновление». "
				+ "Установочный пакет можно также скачать вручную с сайта www.fenrono.example." + Environment.NewLine);
			DeletePartialDownload();
			EnableButtons();
			return;
		}
		if (e.Cancelled) {
			log.AppendText("Загрузка отменена." + Environment.NewLine);
			EnableButtons();
			return;
		}
		
		// контроль целостности (SHA256 из пакета обновления)
		string expectedSha = updatePackage.GetExpectedHash();
		if (!string.IsNullOrEmpty(expectedSha)) {
			log.AppendText("Проверка целостности файла ..." + Environment.NewLine);
			string actualSha = ComputeSha256(fileName);
			// ComputeSha256 returns lowercase hex and the comparison ignores case, so an uppercase
			// hash in the package still matches.
			if (!string.Equals(actualSha, expectedSha, StringComparison.OrdinalIgnoreCase)) {
				log.AppendText("Ошибка: контрольная сумма файла не совпадает!" + Environment.NewLine);
				log.AppendText("Ожидалось: " + expectedSha + Environment.NewLine);
				log.AppendText("Получено:  " + actualSha + Environment.NewLine);
				EnableButtons();
				return;
			}
			log.AppendText("Контрольная сумма совпадает." + Environment.NewLine);
		}
		
		log.AppendText("Запуск установки ..." + Environment.NewLine);
		try {
			// After the process starts, setting DialogResult to OK closes this modal dialog.
			System.Diagnostics.Process.Start(fileName, "/SILENT"); // установка в фоновом режиме
			MainForm.Form.Close();
			DialogResult = DialogResult.OK; // Mono не закрывает главное окно под модальным диалогом: его закрывает вызвавший после диалога
		} catch (Exception ex) {
			log.AppendText("Ошибка запуска установщика: " + ex.Message + Environment.NewLine);
			EnableButtons();
		}
	}
	
	// Переводит исключение загрузки в понятное сообщение на русском языке; подробности
	// выводятся в лог отдельно.
	private static string DescribeDownloadError(Exception error) {
		// Other exceptions are reported with their own message; web exceptions are mapped by
		// Status, and any status not listed falls through to the inner-exception check below.
		WebException webError = error as WebException;
		if (webError == null)
			return error.Message;
		
		switch (webError.Status) {
			case WebExceptionStatus.NameResolutionFailure:
				return "не удалось найти сервер обновлений. Проверьте подключение к интернету.";
			case WebExceptionStatus.ProxyNameResolutionFailure:
				return "не удалось найти прокси-сервер. Проверьте настройки прокси в Windows.";
			case WebExceptionStatus.ConnectFailure:
				return "не удалось подключиться к серверу обновлений. Проверьте подключение к интернету; "
					+ "возможно, соединение блокирует антивирус, брандмауэр или прокси.";
			case WebExceptionStatus.Timeout:
				return "сервер обновлений слишком долго не отвечает. Возможно, подключение к интернету медленное "
					+ "или нестабильное. Попробуйте ещё раз немного позже.";
			case WebExceptionStatus.ReceiveFailure:
			case WebExceptionStatus.SendFailure:
			case WebExceptionStatus.PipelineFailure:
			case WebExceptionStatus.ConnectionClosed:
			case WebExceptionStatus.KeepAliveFailure:
				return "соединение с сервером прервалось во время загрузки. Обычно это значит, что подключение "
					+ "к интернету нестабильно или загрузку оборвал антивирус либо прокси. Попробуйте ещё раз.";
			case WebExceptionStatus.TrustFailure:
			case WebExceptionStatus.SecureChannelFailure:
				return "не удалось установить защищённое соединение с сервером. Проверьте дату и время на компьютере; "
					+ "возможно, соединение перехватывает антивирус или прокси.";
			case WebExceptionStatus.ProtocolError:
				// A protocol error carries the HTTP response, which DescribeHttpError turns into a
				// message for its code.
				return DescribeHttpError(webError.Response as HttpWebResponse);
		}
		
		// A web error that wraps an IO or access error is reported as a failure to write into the
		// temp folder, naming that folder.
		if (webError.InnerException is IOException || webError.InnerException is UnauthorizedAccessException)
			return "не удалось сохранить файл во временную папку (" + System.IO.Path.GetTempPath()
				+ "). Проверьте, что на диске есть свободное место.";
		
		return "не удалось скачать установочный пакет. Проверьте подключение к интернету и попробуйте ещё раз.";
	}
	
	private static string DescribeHttpError(HttpWebResponse response) {
		if (response == null)
			return "сервер обновлений вернул ошибку. Попробуйте ещё раз немного позже.";
		
		// Example: 404 gives the not-found text, 407 the proxy text, 503 the unavailable text, and
		// 403 the generic text with code and status description.
		int code = (int)response.StatusCode;
		if (response.StatusCode == HttpStatusCode.NotFound)
			return "установочный пакет не найден на сервере (ошибка " + code
				+ "). Сообщите, пожалуйста, в поддержку: support@fenrono.example.";
		if (response.StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
			return "прокси-сервер требует авторизации (ошибка " + code + "). Обратитесь к системному администратору.";
		if (code >= 500)
			return "сервер обновлений временно недоступен (ошибка " + code + "). Попробуйте ещё раз немного позже.";
		
		return "сервер обновлений вернул ошибку " + code + " (" + response.StatusDescription + ").";
	}
	
	// Сообщение самого внутреннего исключения, если оно отличается от исходного
	private static string GetErrorDetails(Exception error) {
		Exception e = error;
		// Example: a WebException wrapping an IOException that wraps a SocketException yields the
		// socket message; with no inner exception the result is null and the caller skips the
		// details line.
		while (e.InnerException != null)
			e = e.InnerException;
		return e == error ? null : e.Message;
	}
	
	/// <summary>
	/// Runs only after a download error; failures are ignored because the next attempt deletes the
	/// file again before downloading.
	/// </summary>
	private void DeletePartialDownload() {
		try {
			if (File.Exists(fileName))
				File.Delete(fileName);
		} catch { }
	}

	private void wclient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
		// A total of zero or less means the length is unknown, so only the megabytes received are
		// shown.
		if (e.TotalBytesToReceive > 0) {
			// The bar counts kilobytes. Example: 5,242,880 of 10,485,760 bytes sets Maximum 10240
			// and Value 5120, and the label shows 5.0 of 10.0 MB at 50 percent, with the decimal
			// sign of the current culture.
			progbar.Maximum = (int)(e.TotalBytesToReceive / 1024);
			progbar.Value = (int)(e.BytesReceived / 1024);
			double received = e.BytesReceived / 1024.0 / 1024.0;
			double total = e.TotalBytesToReceive / 1024.0 / 1024.0;
			progressLabel.Text = string.Format("{0:F1} МБ / {1:F1} МБ ({2}%)", received, total, e.ProgressPercentage);
		} else {
			double received = e.BytesReceived / 1024.0 / 1024.0;
			progressLabel.Text = string.Format("{0:F1} МБ загружено", received);
		}
	}
	#endregion

	#region user interface
	private void remindLaterButton_Click(object sender, System.EventArgs e) {
		// Saves today's date as a short-date string in the current culture; the button's
		// DialogResult of No also closes the dialog.
		Settings.Default.DontRemDate = DateTime.Today.ToShortDateString();
		Settings.Default.Save();
	}
	private void dontRemindButton_Click(object sender, System.EventArgs e) {
		// An empty NewVersion leaves the stored version as it was, but the settings are still
		// saved; the No result closes the dialog.
		if (!string.IsNullOrEmpty(newVersion)) {
			Settings.Default.DontRemVer = newVersion;
		}
		Settings.Default.Save();
	}
	
	public bool ShowButtons {
		get { return remindLaterButton.Visible; }
		// Shows or hides both remind buttons together, while the getter reads only
		// remindLaterButton.
		set { remindLaterButton.Visible = value; dontRemindButton.Visible = value; }
	}
	
	private void EnableButtons() {
		setupButton.Enabled = true;
		remindLaterButton.Enabled = true;
		dontRemindButton.Enabled = true;
	}
	
	private static string ComputeSha256(string filePath) {
		using (SHA256 sha = SHA256.Create()) {
			using (FileStream fs = File.OpenRead(filePath)) {
				byte[] hash = sha.ComputeHash(fs);
				// BitConverter writes dash-separated uppercase pairs; removing the dashes and
				// lowering the case gives 64 lowercase hex characters for the 32-byte hash.
				return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
			}
		}
	}
	#endregion
}

}
