/*
 * Makes the program's web service calls: the update check, login, license activation and
 * deactivation, and result submission. Each method builds its own HttpClient with a 30-second
 * timeout, sends one request to an endpoint held in NV, and turns the response into an enum or a
 * string. Exceptions, timeouts included, are caught and become UpdateStatus.Error or the literal
 * string "Error", so callers check for that value instead of catching anything. No state is shared
 * between calls.
 */
using Newtonsoft.Json;
using Renvato.Common.Info;
using Renvato.Common.Tests;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Renvato.Common.Model {
	public static class RenvatoApi {
		/// <summary>
		/// The numeric values are set explicitly, so stored or compared values keep their meaning
		/// if the members are reordered.
		/// </summary>
		public enum UpdateStatus {
			NoUpdate = 0,
			Update = 1,
			UpdatesExpired = 2,
			Error = 3
		}

		/// <summary>
		/// Sends a HEAD request, so no body comes back and only the status code decides the result.
		/// </summary>
		public static async Task<UpdateStatus> UpdateCheck(string versionUpdateCheck) {
			using (HttpClient hc = new HttpClient {
				Timeout = System.TimeSpan.FromSeconds(30)
			}) {
				try {
					HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, NV.ReleaseApi + "/" + versionUpdateCheck + "/");

					// Get response
					HttpResponseMessage response = await hc.SendAsync(request).ConfigureAwait(true);

					// Dispose resources
					request.Dispose();

					// Return result
					switch (response.StatusCode) {
						// 200 means the version is current, 402 means update rights have lapsed
						// and 401 means a newer release exists; any other code, such as 404, gives
						// Error.
						case HttpStatusCode.OK:
							return UpdateStatus.NoUpdate;
						case HttpStatusCode.PaymentRequired:
							return UpdateStatus.UpdatesExpired;
						case HttpStatusCode.Unauthorized:
							return UpdateStatus.Update;
						default:
							return UpdateStatus.Error;
					}
				} catch {
					return UpdateStatus.Error;
				}
			}
		}

		/// <summary>
		/// Posts the credentials as JSON and takes the token from the Authorization response
		/// header; the response body is never read.
		/// </summary>
		public static async Task<string> Login(string email, string password) {
			using (HttpClient hc = new HttpClient {
				Timeout = System.TimeSpan.FromSeconds(30)
			}) {
				try {
					Dictionary<string, string> body = new Dictionary<string, string> {
						{ "Email", email },
						{ "Password", password }
					};
					HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, NV.LoginApi) {
						Content = new StringContent(JsonConvert.SerializeObject(body))
					};

					// The content type is set after construction because StringContent defaults to
					// text/plain.
					request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

					// Get response
					HttpResponseMessage response = await hc.SendAsync(request).ConfigureAwait(true);

					// Dispose resources
					request.Dispose();

					// If the header is missing, the result is "Error"; if it holds several values,
					// only the first is returned.
					if (response.Headers.TryGetValues("Authorization", out IEnumerable<string> token)) {
						return token.First();
					} else {
						return "Error";
					}
				} catch (HttpRequestException) {
					// A network or DNS failure says nothing of the email: it gives Error.
					return "Error";
				} catch {
					return "Error";
				}
			}
		}

		/// <summary>
		/// Posts the license type, a SHA-256 hash of the disk serial and the software UUID, with
		/// the caller's authorization value as a request header.
		/// </summary>
		public static async Task<string> ActivateLicense(string authorization, string version) {
			using (HttpClient hc = new HttpClient {
				Timeout = System.TimeSpan.FromSeconds(30)
			}) {
				try {
					Dictionary<string, string> body = new Dictionary<string, string> {
						{ "LicenseType", version },
						{ "DiskSerial", TestHelper.Sha256(SystemInfo.DiskSerial) },
						{ "UUID", Util.SoftwareUUID }
					};
					HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, NV.LicenseApi) {
						Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8)
					};

					request.Headers.Add("Authorization", authorization);
					request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

					// Get response
					HttpResponseMessage response = await hc.SendAsync(request).ConfigureAwait(true);

					// Dispose resources
					request.Dispose();

					// Any 2xx response returns the body text unchanged; every other code gives
					// "Error".
					return response.IsSuccessStatusCode ? await response.Content.ReadAsStringAsync().ConfigureAwait(true) : "Error";
				} catch {
					return "Error";
				}
			}
		}

		/// <summary>
		/// Because it is async void, callers cannot await it or see its outcome, and it may still
		/// be running when they go on; errors only reach the console.
		/// </summary>
		public static async void DeactivateLicense(string licenseType) {
			using (HttpClient hc = new HttpClient {
				Timeout = System.TimeSpan.FromSeconds(30)
			}) {
				try {
					Dictionary<string, string> body = new Dictionary<string, string> {
						{ "DiskSerial", TestHelper.Sha256(SystemInfo.DiskSerial) },
						{ "LicenseType", licenseType },
						{ "UUID", Util.SoftwareUUID }
					};
					// Uses DELETE with a JSON body holding the same disk hash and UUID fields that
					// activation sends.
					HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Delete, NV.LicenseApi) {
						Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8)
					};

					request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

					// Get response
					await hc.SendAsync(request).ConfigureAwait(true);

					// Dispose resources
					request.Dispose();
				} catch (System.Exception exc) {
					System.Console.WriteLine(exc.Message);
				}
			}
		}

		public static async Task<string> SubmitResult(Result result) {
			// A null result throws before any client is created, so this is the one failure that
			// reaches the caller as an exception.
			if (result == null) {
				throw new System.NullReferenceException();
			}

			using (HttpClient hc = new HttpClient {
				Timeout = System.TimeSpan.FromSeconds(30)
			}) {
				try {
					StringContent content = new StringContent(result.JSON(false), Encoding.UTF8);
					HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, NV.ResultApi) {
						Content = content
					};

					request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

					// Get response
					HttpResponseMessage response = await hc.SendAsync(request).ConfigureAwait(true);

					// Dispose resources
					request.Dispose();

					// Only a 500 response is treated as failure here; other error codes fall
					// through, and their body text is returned.
					if (response.StatusCode == HttpStatusCode.InternalServerError) {
						return "Error";
					}

					string responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(true);

					switch (responseString) {
						case "FailedValidation":
							return "Failed";
						case "FailedBonus":
							return "FailedBonus";
						default:
							// Strips every double quote, so a JSON string reply such as "abc"
							// comes back as abc.
							return responseString.Replace(@"""", string.Empty);
					}
				} catch (System.Exception e) {
					System.Console.WriteLine(e);
					return "Error";
				}
			}
		}
	}
}
